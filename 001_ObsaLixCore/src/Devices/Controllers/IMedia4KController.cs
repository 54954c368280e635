using System.Collections.Generic;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// The file operation a Media4K card's reply belongs to.
    /// </summary>
    public enum FileSystemOperation
    {
        StorageList,
        VirtualDestinations,
        FilePlayback
    }

    /// <summary>
    /// The state a Media4K card reports for one of its controls.
    /// </summary>
    public class ControllerState
    {
    }

    /// <summary>
    /// File playback on Media4K cards: the operation a reply belongs to and the control states the
    /// cards report, keyed "{card id}.{control}".
    /// </summary>
    public interface IMedia4KController : IController
    {
        FileSystemOperation CurrentFileSystemOperation { get; set; }

        Dictionary<string, ControllerState> ControllerStates { get; }
    }
}

/*
 * IP stream controller with push and pull support, a put without auto-accept by default, and
 * clearing of saved streams.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IIPStreamsController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task PutAsync(bool autoAccept = false);
        Task ClearSavedAsync();
    }
}

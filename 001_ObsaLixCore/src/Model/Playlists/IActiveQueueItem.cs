/*
 * A queue or playlist item with name, path, duration, protocol, retries, status, result code and
 * type, plus CanEdit flags beside retries, protocol and low latency.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public interface IActiveQueueItem
    {
        int Index { get; set; }

        string Name { get; set; }

        string NameForAPI { get; }

        string Path { get; set; }

        long Duration { get; set; }

        ActiveQueueItemProtocol Protocol { get; set; }

        int Retries { get; set; }

        ActiveQueueItemStatus Status { get; set; }

        int ResultCode { get; set; }

        bool LowLatencyEnabled { get; set; }

        bool CanEditRetries { get; set; }

        bool CanEditProtocol { get; set; }

        bool CanEditLowLatencyEnabled { get; set; }

        ActiveItemType ActiveItemType { get; set; }

        string FullPathEscaped { get; }

        bool CanPause { get; set; }

        /// <summary>
        /// The generic parameter has no constraint, and the copy comes back typed as
        /// IActiveQueueItem.
        /// </summary>
        IActiveQueueItem ShallowCopy<T>();
    }
}

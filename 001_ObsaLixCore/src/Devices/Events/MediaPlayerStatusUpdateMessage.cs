/*
 * Carries a media player status update on the MvvmCross messenger. It holds the input channel, a
 * status name and a numeric value, all fixed at construction.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class MediaPlayerStatusUpdateMessage : MvxMessage
    {
        /// <summary>
        /// Null when the event named an unknown input or one that is not a media player.
        /// </summary>
        public VideoInputConnector Channel { get; protected set; }

        public string Status { get; protected set; }

        public long CurrentIndex { get; protected set; }

        public MediaPlayerStatusUpdateMessage(object sender, VideoInputConnector channel, string status, long currentIndex) : base(sender)
        {
            this.Channel = channel;
            this.Status = status;
            this.CurrentIndex = currentIndex;
        }
    }
}

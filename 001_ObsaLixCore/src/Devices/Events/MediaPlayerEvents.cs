/*
 * Handles MEDIA_PLAYER device events. Each handler gets the event fields as a list of strings and
 * resolves the named input among Device.Configuration.AllInputs. It then updates the active queue
 * of that input or one of the queue's items. Status updates are also published on the messenger as
 * MediaPlayerStatusUpdateMessage. Each handler returns true.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on media players.</para>
    /// </summary>
    public class MediaPlayerEvents : EventBase
    {
        public const string CategoryID = "MEDIA_PLAYER";

        public MediaPlayerEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// The event fields are [input name, property, value]. The value must be an integer, or the
        /// Publish step throws after the queue has already been updated.
        /// </summary>
        public bool STATUS_UPDATE(IList<string> data)
        {
            // The channel is null when no input matches or when the input is not a
            // Media4KInputConnector. In that case the queue update is skipped, but the message is
            // still published with a null channel.
            var channel = this.GetChannel(data[0]) as Media4KInputConnector;
            string prop = data[1];
            var value = data[2];

            channel?.ActiveQueue?.StatusUpdate(prop, value);

            // The property name goes into the message's Status, and the parsed value goes into
            // CurrentIndex.
            Messenger.Publish<MediaPlayerStatusUpdateMessage>(new MediaPlayerStatusUpdateMessage(this, channel, prop, int.Parse(value)));

            return true;
        }

        public bool ITEM_STATUS_CHANGED(IList<string> data)
        {
            var channel = this.GetChannel(data[0]);
            int itemNumber = int.Parse(data[1]);
            var status = data[2];
            var resultCode = data[3];
            // The item is matched by its Index equal to the event's item number. If no item
            // matches, both property updates below are skipped.
            var item = (channel as Media4KInputConnector)?.ActiveQueue?.Items?.FirstOrDefault(i => i.Index == itemNumber);

            (item as DaltalinBase)?.SetPropertyFromString(nameof(IActiveQueueItem.Status), status, false);
            (item as DaltalinBase)?.SetPropertyFromString(nameof(IActiveQueueItem.ResultCode), resultCode, false);

            return true;
        }

        /// <summary>
        /// The name must match FullName exactly, including case. Returns null when no input
        /// matches.
        /// </summary>
        private InputConnector GetChannel(string channelName) => Device.Configuration.AllInputs.FirstOrDefault(i => i.FullName == channelName);
    }
}

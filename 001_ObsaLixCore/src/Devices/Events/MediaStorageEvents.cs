/*
 * Handles MEDIA_STORAGE device events. Each handler resolves the named card among the
 * configuration slots. For USB hot-plug events it updates that card's USB storage state if the
 * card implements IMediaStorage. Every event publishes a matching messenger message, even when no
 * card is found.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Storage;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on media cards.</para>
    /// </summary>
    public class MediaStorageEvents : EventBase
    {
        public const string CategoryID = "MEDIA_STORAGE";

        public MediaStorageEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// The event fields are [card name, result code]. A result code that is not an integer
        /// throws before anything is published.
        /// </summary>
        public bool OPERATION_DONE(IList<string> data)
        {
            var card = this.GetCard(data[0]);
            int resultCode = int.Parse(data[1]);

            Messenger.Publish<MediaStorageOperationDoneMessage>(new MediaStorageOperationDoneMessage(this, card, resultCode));

            return true;
        }

        public bool USB_HOTPLUG_ARRIVED(IList<string> data)
        {
            var card = this.GetCard(data[0]);
            var label = data[1];
            // The event fields are [card name, label, total size, free space], and the sizes are
            // parsed as long.
            long totalSize = long.Parse(data[2]);
            long freeSpace = long.Parse(data[3]);

            (card as IMediaStorage)?.Storage.USB.HotPlugArrived(label, freeSpace, totalSize);

            // The message is published even when the card is null or has no media storage.
            Messenger.Publish<MediaStorageHotPlugArrivedMessage>(new MediaStorageHotPlugArrivedMessage(this, card, label, totalSize, freeSpace));

            return true;
        }

        public bool USB_HOTPLUG_REMOVED(IList<string> data)
        {
            var card = this.GetCard(data[0]);
            (card as IMediaStorage)?.Storage.USB.HotPlugRemoved();

            Messenger.Publish<MediaStorageHotPlugRemovedMessage>(new MediaStorageHotPlugRemovedMessage(this, card));

            return true;
        }

        /// <summary>
        /// The card's FullName must match exactly, including case. Returns null when no slot's card
        /// has that name.
        /// </summary>
        private Card GetCard(string cardName) => this.Device.Configuration.Slots.FirstOrDefault(o => o.Card.FullName == cardName)?.Card;
    }
}

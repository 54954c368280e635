/*
 * Carries a USB hot-plug arrival on the messenger: the card, the volume label, and the total size
 * and free space as longs, all set at construction.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class MediaStorageHotPlugArrivedMessage : MvxMessage
    {
        /// <summary>
        /// Null when the event named a card that is not in the configuration.
        /// </summary>
        public Card Card { get; protected set; }

        public string Label { get; protected set; }

        public long TotalSize { get; protected set; }

        public long FreeSpace { get; protected set; }

        public MediaStorageHotPlugArrivedMessage(object sender, Card card, string label, long totalSize, long freeSpace) : base(sender)
        {
            this.Card = card;
            this.Label = label;
            this.TotalSize = totalSize;
            this.FreeSpace = freeSpace;
        }
    }
}

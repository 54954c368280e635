/*
 * Wraps a device playlist and its channel for the media browser. Number, name, resolution and slot
 * read and write straight through to the playlist. The totals are computed from its items on each
 * read, and the playlist's own change notifications are relayed. Create must run first, since
 * every member dereferences Item.
 */
using ObsaLix.Core.Devices;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class PlaylistItem : MediaBrowserItem
    {
        #region MediaItem Properties
        public Playlist Item { get; set; }
        public Media4KInputConnector Channel { get; set; }

        public int Number
        {
            get { return Item.Number; }
            set { Item.Number = value; }
        }

        public override string Name
        {
            get { return Item.Name; }
            set
            {
                Item.Name = value;
                // IsUsed is computed from Name, so its change is raised here as well.
                RaisePropertyChanged("IsUsed");
            }
        }
        public Resolution Resolution
        {
            get { return Item.Resolution; }
            set { Item.Resolution = value; }
        }

        public string Slot
        {
            get { return Item.Slot; }
            set { Item.Slot = value; }
        }

        public long PlaylistDurationSeconds
        {
            get
            {
                // An empty playlist, or any item with duration 0, makes the total 0. For example,
                // durations 10 and 30 give 40, but 10 and 0 give 0.
                if (Item.Items.Any(p =>  p.Duration == 0))
                {
                    return 0;
                }
                else
                {
                    return Item.Items.Sum(p => p.Duration);
                }
            }
        }

        public int NumberOfPlaylistItems
        {
            get
            {
                return Item.Items.Count;
            }
        }

        public bool IsUsed
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }

        public bool IsPlaylistItemsEmpty
        {
            get
            {
                return Item.Items.Count == 0;
            }
        }
        #endregion

        #region Methods
        public PlaylistItem()
        {
        }

        public void Create(Playlist item, Media4KInputConnector channel)
        {
            Item = item;
            Item.PropertyChanged += Item_PropertyChanged;
            Channel = channel;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relayed under the playlist's own property names.
            RaisePropertyChanged(e.PropertyName);
        }

        public override IActiveQueueItem GetActiveQueueItem()
        {
            // The queue item names the playlist by its FullName and carries no path or duration.
            return new ActiveQueueItemPlaylist
            {
                Name = Item.FullName,
                ActiveItemType = ActiveItemType.Playlist
            };
        }
        #endregion
        #region Commands Methods (with confirm)
        public void Clear()
        {
            Item.Clear();
        }

        #endregion
    }
}

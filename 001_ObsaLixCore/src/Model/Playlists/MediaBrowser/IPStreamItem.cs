/*
 * Wraps an IPStream for the media browser. Number, name and URL read and write straight through to
 * it, and its change notifications are relayed. Create must be called first, since every member
 * dereferences Item.
 */
using ObsaLix.Core.Model.Playlists;
using Dialogs = ObsaLix.Core.ViewModels.Dialogs;
using System.ComponentModel;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class IPStreamItem : MediaBrowserItem
    {
        #region MediaItem Properties
        public IPStream Item { get; set; }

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
                // IsUsed is computed from Name, so its change is raised alongside.
                RaisePropertyChanged("IsUsed");
            }
        }

        public string URL
        {
            get { return Item.URL; }
            set { Item.URL = value; }
        }

        public bool IsUsed
        {
            get
            {
                return !string.IsNullOrWhiteSpace(Name);
            }
        }
        #endregion

        #region Methods
        public IPStreamItem()
        {
        }

        public void Create(IPStream item)
        {
            Item = item;
            Item.PropertyChanged += Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Relays under the IPStream's own property names, so changes to its Name and URL
            // notify bindings on this wrapper too.
            RaisePropertyChanged(e.PropertyName);
        }
        public override IActiveQueueItem GetActiveQueueItem()
        {
            // Duration is 0 for a stream, and the URL becomes the queue item's path.
            return new ActiveQueueItemIPStream
            {
                Name = Name,
                Path = URL,
                Duration = 0,
                ActiveItemType = ActiveItemType.IPStream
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

/*
 * Base of all media browser entries. It holds a name that raises change notification and a default
 * conversion to a queue item carrying only that name, which subclasses override.
 */
using ObsaLix.Core.MVVM;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class MediaBrowserItem:MvxModel
    {

        private string _name;
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
                RaisePropertyChanged("Name");
            }
        }

        public void Create(string name)
        {
            Name = name;
        }

        public virtual IActiveQueueItem GetActiveQueueItem()
        {
            // A plain base item, so its type and other defaults come from the ActiveQueueItemBase
            // constructor.
            return new ActiveQueueItemBase
            {
                Name = Name
            };
        }
        public override string ToString()
        {
            return Name;
        }
    }
}

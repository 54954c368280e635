/*
 * Queue entry that stands for a whole playlist: it allows one retry and no pause, makes only
 * retries editable, and returns Name from NameForAPI.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueItemPlaylist : ActiveQueueItemBase
    {
        public ActiveQueueItemPlaylist()
            :base()
        {
            this.ActiveItemType = ActiveItemType.Playlist;
            this.Retries = 1;
            this.CanPause = false;
            this.CanEditRetries = true;
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public override string NameForAPI
        {
            get
            {
                return Name;
            }
        }
    }
}

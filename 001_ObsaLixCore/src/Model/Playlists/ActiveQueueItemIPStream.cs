/*
 * Queue entry for an IP stream: it allows one retry and no pause, makes retries and low latency
 * editable but leaves protocol fixed, and returns Name from NameForAPI.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueItemIPStream : ActiveQueueItemBase
    {
        public ActiveQueueItemIPStream()
            :base()
        {
            this.ActiveItemType = ActiveItemType.IPStream;
            this.Retries = 1;
            this.CanPause = false;
            this.CanEditRetries = true;
            this.CanEditLowLatencyEnabled = true;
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

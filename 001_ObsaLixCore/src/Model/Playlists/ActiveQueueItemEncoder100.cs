/*
 * Queue entry for an encoder source: it allows one retry and no pause, makes retries, protocol and
 * low latency editable, and returns Name from NameForAPI instead of the base NULL.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueItemEncoder100 : ActiveQueueItemBase
    {
        public ActiveQueueItemEncoder100()
            :base()
        {
            this.ActiveItemType = ActiveItemType.Encoder100;
            this.Retries = 1;
            this.CanPause = false;
            this.CanEditRetries = true;
            this.CanEditProtocol = true;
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

using System.Xml.Serialization;

using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Model.Playlists
{
    public class ActiveQueueItemFile : ActiveQueueItemBase
    {
        public override string UriHeader
        {
            get
            {
                return "file://";
            }
        }

        public ActiveQueueItemFile()
            :base()
        {
        }
    }
}

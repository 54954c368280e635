/*
 * Decides whether a proposed alias clashes with a name already in use. It compares
 * case-insensitively against every configured alias, against every other object's full name, and
 * against a fixed list of reserved command and path words. It also rejects anything starting with
 * "uiop_".
 */
using ObsaLix.Core.Model;
using System;
using System.Linq;

namespace ObsaLix.Core.Devices.Checkers
{

    public class AliasChecker
    {
        static string[] ReservedWords = new[] { "root", "all", "CORIOmax", "System", "Test", "Aliases", "Resources", "Slots", "Routing", "Windows", "Canvases", "Layouts", "MonitorViews", "Preset", "Stbds", "Regions", "ConfigList", "Configs", "EDID", "TPG", "LOGO", "STILL", "WARP", "Resolutions", "FrontPanel", "IP_Streams", "Playlists", "Fonts", "StartBatch", "EndBatch", "login", "logout", "Namespaces", "Flush", "Defaults", "AddAlias", "RemoveAlias", "CopyPreset", "mwrite", "mread", "startftp", "stopftp", "AddEvents", "RemoveEvents", "ListEvents", "ListAllEvents", "CurrentUser", "ShowArp", "NULL", "<None>" };
        CORIOmaster _c;
        public AliasChecker(CORIOmaster configuration)
        {
            _c = configuration;
        }

        public bool IsAliasUsed(string alias, DaltalinBase self)
        {
            var lowercaseAlias = alias.ToLowerInvariant();
            // The ReferenceEquals test skips only the object's own full name, so an object may
            // take its full name as its alias. Its own current alias still counts as used.
            var aliases = _c.Aliases.Where(o => o.Alias.ToLowerInvariant() == lowercaseAlias || (!ReferenceEquals(o, self) && o.FullName.ToLowerInvariant() == lowercaseAlias)).Any();
            var isReserved = ReservedWords.Where(rw => rw.ToLowerInvariant() == lowercaseAlias).Any();
            var isUiop = lowercaseAlias.StartsWith("uiop_");
            return (aliases || isReserved || isUiop);
        }
    }
}

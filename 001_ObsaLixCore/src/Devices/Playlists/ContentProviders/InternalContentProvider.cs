/*
 * Sets up the file content provider for the internal drive: provider path "Local" and a parentless
 * root folder item named "usr0" with an empty path.
 */
using System.Collections.Async;

using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    public class InternalContentProvider : FileContentProvider
    {
        public InternalContentProvider()
        {
            Name = "Internal Drive";
            ProviderPath = "Local";
            Root = ObjectCreator.Create<FolderItem>(new { parent = (FolderItem)null, name = "usr0", path = "" });
        }
    }
}

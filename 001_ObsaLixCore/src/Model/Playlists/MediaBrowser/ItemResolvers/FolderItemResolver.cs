/*
 * Turns a listing line into a folder item under the given parent, taking the name from the second
 * CSV field.
 */
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers {
    public class FolderItemResolver : ItemResolverBase<FolderItem> {
        public override int ID { get; } = 1;

        public override FolderItem OnInvoke(FolderItem parent, string line) {
            var parts = line.SplitCSV();
            // Surrounding double quotes are stripped, so the field "Videos" becomes Videos.
            return ObjectCreator.Create<FolderItem>(
                new { parent, Name = parts[1].Trim('"') });
        }
    }
}

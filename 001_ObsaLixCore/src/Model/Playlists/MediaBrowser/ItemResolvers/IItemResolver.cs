/*
 * Turns one line into a media browser item under a parent folder, identified by an integer ID.
 */
namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
    public interface IItemResolver
    {
        int ID { get; }

        MediaBrowserItem Invoke(FolderItem parent, string line);
    }
}


/*
 * File entry of no recognised kind. Create passes on the Other type set by the constructor.
 */
namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class UnknownFileSystemItem : FileSystemItem
    {
        public UnknownFileSystemItem()
        {
            Type = ItemTypes.Other;
        }

        public void Create(FolderItem parent, string name)
        {
            Create(parent, name, Type);
        }
    }
}

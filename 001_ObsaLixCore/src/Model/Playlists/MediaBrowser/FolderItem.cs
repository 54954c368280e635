/*
 * Folder entry in the media browser. Its constructor sets Folder as the type that Create then
 * passes on.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class FolderItem : FileSystemItem
    {
        public FolderItem()
        {
            Type = ItemTypes.Folder;
        }

        public void Create(FolderItem parent, string name)
        {
            Create(parent, name, Type);
        }
    }
}

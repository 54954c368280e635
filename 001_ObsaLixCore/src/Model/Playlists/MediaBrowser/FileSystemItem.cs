
/*
 * Base entry for files and folders in the media browser. It links each entry to its parent folder,
 * so paths build up through the parent chain.
 */
namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class FileSystemItem : MediaBrowserItem
    {
        public virtual string EdiableName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
        public string Path
        {
            get
            {
                // A folder "media" with no parent gives "/media", and a file "a.png" inside it
                // gives "/media/a.png".
                return Parent?.Path + "/" + Name;
            }
        }

        public FolderItem Parent { get; set; }

        public ItemTypes Type { get; set; }

        public void Create(FolderItem parent, string name, ItemTypes type)
        {
            Create(name);
            Type = type;
            Parent = parent;
        }
    }
}

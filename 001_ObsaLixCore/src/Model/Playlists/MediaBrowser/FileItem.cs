/*
 * A file entry in the media browser with its size in bytes. Its editable name hides the extension
 * and keeps it on rename.
 */
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class FileItem : FileSystemItem
    {
        public override string EdiableName
        {
            get
            {
                return System.IO.Path.GetFileNameWithoutExtension(Name);
            }
            set
            {
                // For example, Name "clip.mp4" set to "intro" becomes "intro.mp4".
                Name = value + System.IO.Path.GetExtension(Name);
            }
        }
        public long SizeInBytes { get; set; }

        public void Create(FolderItem parent, string name, long sizeInBytes, ItemTypes type)
        {
            Create(parent, name, type);
            SizeInBytes = sizeInBytes;
        }
    }
}

/*
 * Image file entry with its pixel size. Create fills the file fields using the ImageFile type set
 * by the constructor, then sets width and height.
 */
using ObsaLix.Core.Model.Playlists;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class ImageItem : FileItem
    {
        public int Width { get; set; }
        public int Height { get; set; }
        public string Resolution
        {
            get
            {
                // For example, 1920 and 1080 give "1920x1080".
                return string.Format("{0}x{1}", Width, Height);
            }
        }

        public ImageItem()
        {
            Type = ItemTypes.ImageFile;
        }

        public void Create(FolderItem parent, string name, long sizeInBytes, int width, int height)
        {
            Create(parent, name, sizeInBytes, Type);
            Width = width;
            Height = height;
        }

        public override IActiveQueueItem GetActiveQueueItem()
        {
            // Images always enter the queue with a duration of 10.
            return new ActiveQueueItemFile
            {
                Name = Name,
                Path = Path,
                Duration = 10,
                ActiveItemType = ActiveItemType.Image
            };
        }
    }
}

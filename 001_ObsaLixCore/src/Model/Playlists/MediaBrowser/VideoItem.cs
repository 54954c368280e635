/*
 * Video file entry with its technical details. Create fills the file fields using the VideoFile
 * type set in the constructor, then sets the video properties.
 */
using ObsaLix.Core.Model.Playlists;
using System;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    public class VideoItem : FileItem
    {
        public int Width { get; set; }
        public int Height { get; set; }

        public double Framerate { get; set; }

        public TimeSpan Duration { get; set; }
        public long Bitrate { get; set; }
        public string Codec { get; set; }

        public string Resolution
        {
            get
            {
                // For example, width 3840 and height 2160 give "3840x2160".
                return string.Format("{0}x{1}", Width, Height);
            }
        }

        public VideoItem()
        {
            Type = ItemTypes.VideoFile;
        }

        public void Create(FolderItem parent, string name, long sizeInBytes, int width, int height, double framerate, TimeSpan duration, long bitrate, string codec)
        {
            Create(parent, name, sizeInBytes, Type);
            Width = width;
            Height = height;
            Framerate = framerate;
            Duration = duration;
            Bitrate = bitrate;
            Codec = codec;
        }
        public override IActiveQueueItem GetActiveQueueItem()
        {
            // The duration is cut to whole seconds for the queue, so 90.7 seconds becomes 90.
            return new ActiveQueueItemFile
            {
                Name = Name,
                Path = Path,
                Duration = (long)Duration.TotalSeconds,
                ActiveItemType = ActiveItemType.Video
            };
        }
    }
}

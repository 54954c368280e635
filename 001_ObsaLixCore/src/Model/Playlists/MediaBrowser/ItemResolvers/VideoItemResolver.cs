/*
 * Builds a VideoItem from a media line with type id 8.
 */
using System;
using System.Globalization;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
    public class VideoItemResolver : ItemResolverBase<VideoItem>
    {
        public override int ID { get; } = 8;

        public override VideoItem OnInvoke(FolderItem parent, string line)
        {
            var props = line.SplitCSV();
            // Fields 1 to 8 are the name, size, width, height, frame rate, duration in whole
            // seconds, bitrate and codec. The frame rate is parsed with the invariant culture, so
            // "29.97" reads the same under any locale. Each numeric parse throws on bad text.
            return ObjectCreator.Create<VideoItem>(new
            {
                parent,
                name = props[1].Trim('"'),
                sizeInBytes = long.Parse(props[2]),
                width = int.Parse(props[3]),
                height = int.Parse(props[4]),
                framerate = double.Parse(props[5], CultureInfo.InvariantCulture),
                duration = TimeSpan.FromSeconds(long.Parse(props[6])),
                bitrate = long.Parse(props[7]),
                codec = props[8]
            });
        }
    }
}

/*
 * Builds an ImageItem from a media line with type id 4. It reads the quoted name, the size, the
 * width and the height from fields 1 to 4.
 */
using System;

using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
    public class ImageItemResolver : ItemResolverBase<ImageItem>
    {
        public override int ID { get; } = 4;

        public override ImageItem OnInvoke(FolderItem parent, string line)
        {
            var props = line.SplitCSV();

            return ObjectCreator.Create<ImageItem>(new { parent, name = props[1].Trim('"'), sizeInBytes = long.Parse(props[2]), width = int.Parse(props[3]), height = int.Parse(props[4]) });
        }
    }
}

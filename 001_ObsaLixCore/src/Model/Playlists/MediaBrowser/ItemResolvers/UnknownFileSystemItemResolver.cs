/*
 * Fallback resolver with ID -1 that keeps only the parent and the name from field 1. A null name
 * field gives an empty name.
 */
using System;

using ObsaLix.Core.Extensions;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser.ItemResolvers
{
    public class UnknownFileSystemItemResolver : ItemResolverBase<UnknownFileSystemItem>
    {
        public override int ID { get; } = -1;

        public override UnknownFileSystemItem OnInvoke(FolderItem parent, string line)
        {
            var props = line.SplitCSV();

            return ObjectCreator.Create<UnknownFileSystemItem>(new { parent, name = props[1]?.Trim('"') ?? "" });
        }
    }
}

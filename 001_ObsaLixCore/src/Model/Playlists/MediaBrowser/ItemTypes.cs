/*
 * AllFiles is 2|4|8 = 14 and AllItems 15; Other is -1 with every bit set, so any flag test against
 * it succeeds.
 */
using System;

namespace ObsaLix.Core.Model.Playlists.MediaBrowser
{
    [Flags]
    public enum ItemTypes
    {
        Folder = 0x0001,

        TextFile = 0x0002,

        ImageFile = 0x0004,

        VideoFile = 0x0008,

        Other = -1,

        AllFiles = TextFile | ImageFile | VideoFile,

        AllItems = Folder | TextFile | ImageFile | VideoFile
    }

}

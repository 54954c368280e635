/*
 * Each value is a single bit, from IPStream as 1 up to Encoder100 as 32.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public enum ActiveItemType
    {
        IPStream = 0x01,

        Text = 0x02,

        Image = 0x04,

        Video = 0x08,

        Playlist = 0x10,

        Encoder100 = 0x20

    }
}

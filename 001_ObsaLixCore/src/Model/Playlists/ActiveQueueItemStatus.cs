/*
 * OK is 0, so an unset status reads as OK.
 */
namespace ObsaLix.Core.Model.Playlists
{
    public enum ActiveQueueItemStatus
    {
        OK = 0, Failed
    }
}

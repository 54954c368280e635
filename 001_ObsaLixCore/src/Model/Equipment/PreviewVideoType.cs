/*
 * Five categories numbered 0 to 4, Broadcast as default.
 */
namespace ObsaLix.Core.Model.Equipment
{
    public enum PreviewVideoType
    {
        Broadcast = 0,
        HoW,
        LiveEvent,
        Medical,
        Sports
    }
}

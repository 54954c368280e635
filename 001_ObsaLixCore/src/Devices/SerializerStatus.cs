/*
 * Nine serializer states from Idle at 0 to Canceled at 8; Idle is the default.
 */
namespace ObsaLix.Core.Devices
{
    public enum SerializerStatus
    {
        Idle = 0,
        Identify,
        Checking,
        Ready,
        Saving,
        Loading,
        Completed,
        Error,
        Canceled
    }
}

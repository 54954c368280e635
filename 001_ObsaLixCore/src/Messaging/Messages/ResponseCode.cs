/*
 * NotCompleted is 0, so a fresh code reads as not completed.
 */
namespace ObsaLix.Core.Messaging.Messages
{
    public enum ResponseCode
    {
        NotCompleted = 0,
        Success,
        Faulted
    }

}

/*
 * A system message's direction: Sent, Received or Internal, numbered 0 to 2.
 */
namespace ObsaLix.Core.Model
{
    public enum SystemMessageDirection
    {
        Sent,
        Received,
        Internal
    }
}

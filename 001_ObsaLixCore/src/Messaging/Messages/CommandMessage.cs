/*
 * An empty subclass of MessageBase; command-style messages derive from it.
 */
namespace ObsaLix.Core.Messaging.Messages
{
    public class CommandMessage : MessageBase
    {
    }
}

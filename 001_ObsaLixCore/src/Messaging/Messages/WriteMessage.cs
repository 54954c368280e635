/*
 * An empty subclass of MessageBase for write-style messages; all of its behaviour is inherited.
 */
namespace ObsaLix.Core.Messaging.Messages
{
    public class WriteMessage : MessageBase
    {
    }
}

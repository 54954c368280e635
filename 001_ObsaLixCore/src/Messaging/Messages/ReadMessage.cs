/*
 * An empty subclass of MessageBase for read-style messages; all of its behaviour is inherited.
 */
namespace ObsaLix.Core.Messaging.Messages
{
    public class ReadMessage : MessageBase
    {
    }
}

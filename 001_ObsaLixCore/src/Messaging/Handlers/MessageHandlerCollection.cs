/*
 * A plain list of message handlers, kept in the order they were added.
 */
using System.Collections.Generic;

namespace ObsaLix.Core.Messaging.Handlers
{
    public class MessageHandlerCollection : List<IMessageHandler>
    {
        public MessageHandlerCollection() { }
    }
}

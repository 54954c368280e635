/*
 * Wraps a line callback whose bool result says whether it consumed the line. By default it accepts
 * every line, and subclasses can narrow CanHandle.
 */
using System;

namespace ObsaLix.Core.Messaging.Handlers
{ 
    public class MessageHandler : IMessageHandler
    {
        public Func<string, bool> Handler { get; set; }
        public MessageHandler(Func<string, bool> handler)
        {
            Handler = handler;
        }

        public virtual bool CanHandle(string line)
        {
            return true;
        }
    }
}

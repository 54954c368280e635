/*
 * Tests whether it can take a line and exposes a replaceable line handler function.
 */
using System;

namespace ObsaLix.Core.Messaging.Handlers
{
    public interface IMessageHandler
    {
        bool CanHandle(string line);

        Func<string, bool> Handler { get; set; }
    }
}

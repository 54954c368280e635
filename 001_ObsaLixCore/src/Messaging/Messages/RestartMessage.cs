/*
 * A reset command whose reply also finishes on a line containing "!Info : Rebooting...", in
 * addition to the base rule.
 */
using System;

namespace ObsaLix.Core.Messaging.Messages
{
    public class RestartMessage : CommandMessage
    {
        public override string CommandText => "System.Reset()";

        protected override bool OnHasResponseFinished(string line)
        {
            return base.OnHasResponseFinished(line) || line.Contains("!Info : Rebooting...");
        }
    }
}

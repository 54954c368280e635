/*
 * Sends "StartFTP" and also treats any line containing "// StartFTP" as the end of its reply.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class StartFTPMessage : CommandMessage
    {
        public override string CommandText => "StartFTP";

        protected override bool OnHasResponseFinished(string line)
        {
            return base.OnHasResponseFinished(line) || line.Contains("// StartFTP");
        }
    }
}

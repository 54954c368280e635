/*
 * Sends "StopFTP"; its reply also ends on any line containing "// StartFTP", as checked below.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class StopFTPMessage : CommandMessage
    {
        public override string CommandText => "StopFTP";

        protected override bool OnHasResponseFinished(string line)
        {
            return base.OnHasResponseFinished(line) || line.Contains("// StartFTP");
        }
    }
}

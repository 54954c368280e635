/*
 * A logout command; any line containing "!Info : User" is consumed as its reply.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class LogoutMessage : CommandMessage
    {
        public override string CommandText => "logout()";

        protected override bool OnProcessLine(string line)
        {
            return line.Contains("!Info : User");
        }
    }
}

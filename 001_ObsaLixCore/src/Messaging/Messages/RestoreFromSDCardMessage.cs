/*
 * Sends the SD-card restore command and keeps reply lines starting with "// Restore:"; any such
 * line that contains "error", in any letter case, is also recorded as a code-0 error.
 */
using System;
using ObsaLix.Core.Messaging.Errors;

namespace ObsaLix.Core.Messaging.Messages
{
    public class RestoreFromSDCardMessage : CommandMessage
    {
        public override string CommandText => "System.RestoreBackup()";

        protected override bool OnProcessLine(string line)
        {
            if (line.StartsWith("// Restore:"))
            {
                Response.Add(line);
                if (line.ToLower().Contains("error"))
                    Errors.Add(new ErrorGeneral(0, line));
                return true;
            }
            return false;
        }
    }
}

/*
 * Sends the SD-card backup command and keeps reply lines starting with "// Backup:"; any such line
 * that contains "error", in any letter case, is also recorded as a code-0 error.
 */
using System;
using ObsaLix.Core.Messaging.Errors;

namespace ObsaLix.Core.Messaging.Messages
{
    public class BackupToSDCardMessage : CommandMessage
    {
        public override string CommandText => "System.BackupToSDCard()";

        protected override bool OnProcessLine(string line)
        {
            if (line.StartsWith("// Backup:"))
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

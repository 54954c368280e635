/*
 * Asks config slot N to back itself up; for example, ConfigNumber 2 sends
 * "Resources.Configs.Config2.Backup()". Only reply lines starting with "// Backup:" are kept.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class BackupConfigMessage : CommandMessage
    {
        public int ConfigNumber { get; set; }
        public override string CommandText => string.Format("Resources.Configs.Config{0}.Backup()", ConfigNumber);

        protected override bool OnProcessLine(string line)
        {
            if (line.StartsWith("// Backup:"))
            {
                Response.Add(line);
                return true;
            }
            return false;
        }
    }
}

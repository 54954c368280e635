/*
 * Restores config slot N; for example, ConfigNumber 3 sends "Resources.Configs.Config3.Restore()".
 * Only reply lines starting with "// Restore:" are kept.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class RestoreConfigMessage : CommandMessage
    {
        public int ConfigNumber { get; set; }
        public override string CommandText => string.Format("Resources.Configs.Config{0}.Restore()", ConfigNumber);

        protected override bool OnProcessLine(string line)
        {
            if (line.StartsWith("// Restore:"))
            {
                Response.Add(line);
                return true;
            }
            return false;
        }
    }
}

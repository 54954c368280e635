/*
 * A write command that sets the backplane type to Number; its reply also counts as finished on a
 * line containing "!Info : Rebooting", besides the base rule.
 */
using System;


namespace ObsaLix.Core.Messaging.Messages
{
    public class ChangeBackplaneTypeMessage : WriteMessage
    {
        public int Number { get; set; }

        public override string CommandText => $"CORIOmax.Backplane_Type = {Number}";

        protected override bool OnHasResponseFinished(string line)
        {
            return base.OnHasResponseFinished(line) || line.Contains("!Info : Rebooting");
        }
    }
}

/*
 * Scope object for a using block that turns off undo capturing on the configuration and on Dispose
 * restores the saved flag. If capturing was already off, the constructor changes nothing.
 */
namespace ObsaLix.Core.Devices.Scoping
{
    using System;
    using MvvmCross.Platform;
    public class SuspendUndoCapturing : IDisposable
    {
        public CORIOmaster Configuration { get; private set; }

        public bool CurrentIsCapturingUndoHistory { get; private set; }
        public SuspendUndoCapturing(CORIOmaster configuration) 
        {
            this.Configuration = configuration;
            CurrentIsCapturingUndoHistory = this.Configuration.IsCapturingUndoHistory;
            if (Configuration.IsCapturingUndoHistory)
            {
                Mvx.TaggedTrace("rev", $"SuspendUndoCapturing SUPPENDED was {CurrentIsCapturingUndoHistory}");
                this.Configuration.IsCapturingUndoHistory = false;
            }
        }

        public void Dispose()
        {
            // Writes only when the flag differs from the saved one, so if capturing was saved as
            // off but enabled inside the scope, it is turned off again.
            if (Configuration.IsCapturingUndoHistory != CurrentIsCapturingUndoHistory)
            {
                Mvx.TaggedTrace("rev",$"SuspendUndoCapturing RESTORED from {Configuration.IsCapturingUndoHistory} to {CurrentIsCapturingUndoHistory}");
                this.Configuration.IsCapturingUndoHistory = CurrentIsCapturingUndoHistory;
            }
        }
    }
}

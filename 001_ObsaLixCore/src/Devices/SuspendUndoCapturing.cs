/*
 * Turns off undo-history capture on a configuration for a using block and puts the original flag
 * back on Dispose. Unlike the device scopes, it writes only on a real change: the constructor
 * writes only if capture was on, and Dispose writes only if the flag differs from the saved value.
 */
using System;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices
{
    public class SuspendUndoCapturing : IDisposable
    {
        public CORIOmaster Configuration { get; private set; }
        public bool CurrentIsCapturingUndoHistory { get; private set; }

        public SuspendUndoCapturing(CORIOmaster configuration)
        {
            Configuration = configuration;
            CurrentIsCapturingUndoHistory = Configuration.IsCapturingUndoHistory;

            if (Configuration.IsCapturingUndoHistory)
            {
                Mvx.TaggedTrace("rev", $"SuspendUndoCapturing SUPPENDED was {CurrentIsCapturingUndoHistory}");
                Configuration.IsCapturingUndoHistory = false;
            }
        }

        public void Dispose()
        {
            // If capture was off at construction and something turned it on during the scope, this
            // sets it back to false.
            if (Configuration.IsCapturingUndoHistory != CurrentIsCapturingUndoHistory)
            {
                Mvx.TaggedTrace("rev", $"SuspendUndoCapturing RESTORED from {Configuration.IsCapturingUndoHistory} to {CurrentIsCapturingUndoHistory}");
                Configuration.IsCapturingUndoHistory = CurrentIsCapturingUndoHistory;
            }
        }
    }
}

/*
 * Holds a device in Synchronised change execution for the length of a using block. The constructor
 * saves the device's current ChangeExecutionMode before switching, and Dispose writes the saved
 * value back.
 */
using System;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices
{
    public class SuspendImmediateMode : IDisposable
    {
        public CORIOmasterController Device { get; private set; }
        public ChangeExecutionMode CurrentChangeExecutionMode { get; private set; }

        public SuspendImmediateMode(CORIOmasterController device)
        {
            Device = device;
            CurrentChangeExecutionMode = Device.ChangeExecutionMode;
            Mvx.TaggedTrace("rev", $"SuspendImmediateMode SUPPENDED was {CurrentChangeExecutionMode}");
            Device.ChangeExecutionMode = ChangeExecutionMode.Synchronised;
        }

        public void Dispose()
        {
            Mvx.TaggedTrace("rev", $"SuspendImmediateMode RESTORED from {Device.ChangeExecutionMode} to {CurrentChangeExecutionMode}");
            // Restores the captured value, not whatever is current, so any change made during the
            // scope is overwritten.
            Device.ChangeExecutionMode = CurrentChangeExecutionMode;
        }
    }
}

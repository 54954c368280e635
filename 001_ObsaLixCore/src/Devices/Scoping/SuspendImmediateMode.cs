/*
 * Scope object for a using block that saves the device's change execution mode, switches it to
 * synchronised for the duration, and on Dispose puts back the saved mode unconditionally,
 * overwriting any mode set inside the scope.
 */
namespace ObsaLix.Core.Devices.Scoping
{
    using System;
    using MvvmCross.Platform;
    public class SuspendImmediateMode : IDisposable
    {
        public CORIOmasterController Device { get; private set; }

        public ChangeExecutionMode CurrentChangeExecutionMode { get; private set; }
        public SuspendImmediateMode(CORIOmasterController device) 
        {
            this.Device = device;
            CurrentChangeExecutionMode = this.Device.ChangeExecutionMode;
            Mvx.TaggedTrace("rev", $"SuspendImmediateMode SUPPENDED was {this.CurrentChangeExecutionMode}");
            this.Device.ChangeExecutionMode = ChangeExecutionMode.Synchronised;
        }

        public void Dispose()
        {
            Mvx.TaggedTrace("rev", $"SuspendImmediateMode RESTORED from {Device.ChangeExecutionMode} to {CurrentChangeExecutionMode}");
            this.Device.ChangeExecutionMode = CurrentChangeExecutionMode;
        }
    }
}

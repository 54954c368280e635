/*
 * Scope object for a using block: the constructor saves the device's synchronization mode and
 * forces full sync required, and Dispose writes the saved mode back unconditionally, overwriting
 * any mode set inside the scope.
 */
namespace ObsaLix.Core.Devices.Scoping
{
    using System;
    using ObsaLix.Core.Model;
    using MvvmCross.Platform;
    public class ForceFullSyncRequired : IDisposable
    {
        public CORIOmasterController Device { get; private set; }

        public SynchronizationMode CurrentSynchronizationMode { get; private set; }
        public ForceFullSyncRequired(CORIOmasterController device) 
        {
            this.Device = device;
            // Nested scopes restore correctly only when disposed innermost first, since each puts
            // back the value it saw.
            CurrentSynchronizationMode = device.SynchronizationMode;
            Mvx.TaggedTrace("cc", $"ForceFullSyncRequired was {CurrentSynchronizationMode}");
            this.Device.SynchronizationMode = SynchronizationMode.FullSyncRequired;
        }

        public void Dispose()
        {
            Mvx.TaggedTrace("cc", $"ForceFullSyncRequired RESTORED from {Device.SynchronizationMode} to {CurrentSynchronizationMode}");
            this.Device.SynchronizationMode = CurrentSynchronizationMode;
        }
    }
}

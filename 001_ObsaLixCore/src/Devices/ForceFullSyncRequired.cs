/*
 * Holds a device in FullSyncRequired synchronization mode for the length of a using block. The
 * constructor saves the device's current SynchronizationMode before setting FullSyncRequired, and
 * Dispose writes the saved mode back.
 */
using System;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices
{
    public class ForceFullSyncRequired : IDisposable
    {
        public CORIOmasterController Device { get; private set; }
        public SynchronizationMode CurrentSynchronizationMode { get; private set; }

        public ForceFullSyncRequired(CORIOmasterController device)
        {
            Device = device;
            CurrentSynchronizationMode = Device.SynchronizationMode;
            Mvx.TaggedTrace("cc", $"ForceFullSyncRequired was {CurrentSynchronizationMode}");
            Device.SynchronizationMode = SynchronizationMode.FullSyncRequired;
        }

        public void Dispose()
        {
            Mvx.TaggedTrace("cc", $"ForceFullSyncRequired RESTORED from {Device.SynchronizationMode} to {CurrentSynchronizationMode}");
            // Writes back the mode captured at construction, so nested scopes unwind correctly
            // only when disposed in reverse order.
            Device.SynchronizationMode = CurrentSynchronizationMode;
        }
    }
}

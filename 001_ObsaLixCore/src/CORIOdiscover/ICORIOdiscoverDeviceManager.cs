/*
 * Starts and stops device management, requests discovery scans, reports scan progress and signals
 * when discovery ends.
 */
using System;

namespace ObsaLix.Core.CORIOdiscover
{
    public interface ICORIOdiscoverDeviceManager
    {
        bool DeviceScanInProgress { get; }
        void BeginDeviceManagement();
        void RequestDeviceScan();
        void StopDeviceManagement();
        event EventHandler DeviceDiscoveryEnded;
    }
}

using MvvmCross.Platform;
using ObsaLix.Core.CORIOdiscover;
using ObsaLix.Core.CORIOdiscover.Device;
using ObsaLix.Core.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace ObsaLix.WPF.CORIOdiscover
{
    /// <summary>
    /// Finds devices on the local networks: every address of the /24 of each local IPv4 address
    /// is probed on the device's command port, and the ones that accept a connection replace the
    /// list in IApplicationService.Devices. Serial ports are listed by ISerialConnection.
    /// </summary>
    public class DALTALINDeviceManager : ICORIOdiscoverDeviceManager
    {
        private const int CommandPort = 10001;
        private const int ProbeTimeout = 1000;
        private CancellationTokenSource _scan;

        public static DALTALINDeviceManager Instance { get; } = new DALTALINDeviceManager();

        public bool DeviceScanInProgress { get; private set; }

        public event EventHandler DeviceDiscoveryEnded;

        public void BeginDeviceManagement()
        {
            RequestDeviceScan();
        }

        /// <summary>
        /// Starts a scan, ending the one in progress. The list changes on the caller's
        /// synchronization context (the UI thread), when the probes are done.
        /// </summary>
        public async void RequestDeviceScan()
        {
            StopDeviceManagement();
            var scan = _scan = new CancellationTokenSource();
            DeviceScanInProgress = true;
            var found = await Task.WhenAll(LocalSubnetAddresses().Select(a => ProbeAsync(a, scan.Token)));
            if (scan.IsCancellationRequested)
                return;
            var devices = Mvx.Resolve<IApplicationService>().Devices;
            devices.Clear();
            foreach (var address in found.Where(a => a != null))
                devices.Add(new DALTALINDeviceInfo { IPAddress = address });
            DeviceScanInProgress = false;
            DeviceDiscoveryEnded?.Invoke(this, EventArgs.Empty);
        }

        public void StopDeviceManagement()
        {
            _scan?.Cancel();
            DeviceScanInProgress = false;
        }

        private static IEnumerable<IPAddress> LocalSubnetAddresses()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Where(u => u.Address.AddressFamily == AddressFamily.InterNetwork)
                .SelectMany(u => Enumerable.Range(1, 254).Select(host =>
                {
                    var bytes = u.Address.GetAddressBytes();
                    bytes[3] = (byte)host;
                    return new IPAddress(bytes);
                }))
                .Distinct();
        }

        /// <summary>
        /// The address, if it accepts a TCP connection on the command port within the timeout.
        /// </summary>
        private static async Task<IPAddress> ProbeAsync(IPAddress address, CancellationToken ct)
        {
            using (var client = new TcpClient())
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(ct))
            {
                timeout.CancelAfter(ProbeTimeout);
                try
                {
                    await client.ConnectAsync(address, CommandPort, timeout.Token);
                    return address;
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }
}

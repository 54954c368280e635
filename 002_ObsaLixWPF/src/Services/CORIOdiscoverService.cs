/*
 * Adapts the shared device manager singleton to ICORIOdiscoverService. The instance is captured
 * once in the constructor, so DeviceManager gives callers the concrete type and
 * CORIOdiscoverDeviceManager gives the interface view.
 */
using ObsaLix.Core.CORIOdiscover;
using ObsaLix.Core.Services;
using ObsaLix.WPF.CORIOdiscover;

namespace ObsaLix.WPF.Services
{
    /// <summary>
    /// Exposes the process-wide DALTALINDeviceManager.Instance; both properties return that same
    /// object.
    /// </summary>
    public class CORIOdiscoverService : ICORIOdiscoverService
    {
        public CORIOdiscoverService()
        {
            this.DeviceManager = DALTALINDeviceManager.Instance;
        }

        public DALTALINDeviceManager DeviceManager { get; private set; }

        public ICORIOdiscoverDeviceManager CORIOdiscoverDeviceManager
        {
            get { return this.DeviceManager; }
        }
    }
}

/*
 * Gives access to one CORIOdiscover device manager through a read-only property.
 */
using ObsaLix.Core.CORIOdiscover;

namespace ObsaLix.Core.Services
{
	public interface ICORIOdiscoverService
	{
		ICORIOdiscoverDeviceManager CORIOdiscoverDeviceManager { get; }
	}
}

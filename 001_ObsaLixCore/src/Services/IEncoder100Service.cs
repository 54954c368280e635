/*
 * Manages a list of Encoder100 devices: initialise and terminate the service; start, stop and
 * update encoding per encoder; reboot or remove devices; look one up by IP address; and stop,
 * resume or refresh monitoring.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using System.Collections.Generic;

namespace ObsaLix.Core.Services
{
    public interface IEncoder100Service
    {
		Task<bool> Initialise();

		Task Terminate();

		Task<Encoder100Result> StopEncoding(Encoder100 encoder);

		Task<Encoder100Result> StartEncoding(Encoder100 encoder);

		Task<Encoder100Result> UpdateEncoderSettings(Encoder100 encoder);

		Task RemoveDevice(Encoder100 encoder);

		Task<bool> RebootDevice(Encoder100 encoder);

		List<Encoder100> AllEncoders { get; }

		Task<bool> RefreshMonitorService();

		Task<bool> FindByIpAddress(string ipAddress);

		Task StopMonitorService();

		Task ResumeMonitorService();

		void PreviewStream(string streamAddress, string encoderName);
	}
}

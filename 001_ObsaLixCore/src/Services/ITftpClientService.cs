/*
 * Sends a file to the device from a path or a byte array.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Services
{
	public interface ITftpClientService
	{
		Task SendFileToDevice(string filePath);
		Task SendFileToDevice(byte[] dataToSendm, string remoteFilename);
	}
}

/*
 * Installs a user certificate from a PKCS#12 file using two passwords, and reads that file's
 * attributes into a string dictionary.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObsaLix.Core.Services
{
    public interface IUserCertificateInstallService
	{
		Task<UserCertificateInstallResult> InstallAsync(string pkcs12FilePath, string Pkcs12password, string keyPassword);

		Dictionary<string, string> GetPkcs12CertificateAttributes(string pkcs12FilePath, string Pkcs12password);
	}
}

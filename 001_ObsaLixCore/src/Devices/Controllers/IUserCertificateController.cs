/*
 * Updates or removes the user certificate, reads an encryption key as a string, and starts or
 * stops a TFTP service.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IUserCertificateController : IController,IPushable, IPullable
    {
        Task UpdateUserCertificateAsync();
        Task RemoveUserCertificateAsync();

        Task<string> GetEncrpytionKey();

        Task StartTftpServiceAsync();

        Task StopTftpServiceAsync();
    }
}

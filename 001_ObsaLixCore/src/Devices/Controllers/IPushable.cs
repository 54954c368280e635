/*
 * Push counterpart of the pull contract, with the same staged steps and its own order number.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IPushable
    {
        int PushOrder { get; }

        Task BeforePushAsync();
        Task PushAsync();
        Task AfterPushAsync();
        Task AfterPushAccept();
    }
}

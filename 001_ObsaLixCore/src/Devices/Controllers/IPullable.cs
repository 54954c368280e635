/*
 * Staged pull contract: a before step, the pull, an after step and an accept step, plus an
 * ordering number.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IPullable
    {
        int PullOrder { get; }

        Task BeforePullAsync();
        Task PullAsync();
        Task AfterPullAsync();
        Task AfterPullAcceptAsync();
    }
}

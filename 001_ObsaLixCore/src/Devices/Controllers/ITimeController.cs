/*
 * Pushable, pullable time controller with an extra update call.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface ITimeController : IController, IPushable, IPullable
    {
        Task UpdateAsync();
    }
}

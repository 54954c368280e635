/*
 * Pullable and pushable messages controller that can also check messages on demand.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IMessagesController : IController, IPullable, IPushableConfiguration, IPushable
    {
        Task CheckMessagesAsync();
    }
}

/*
 * Pushable, pullable resources controller with a separate save call.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IResourcesController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task Save();
    }
}

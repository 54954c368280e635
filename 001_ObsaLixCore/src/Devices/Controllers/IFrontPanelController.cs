/*
 * Front panel controller that can be pushed, pulled and saved; PutAsync defaults to no auto-accept
 * and nested true.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IFrontPanelController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task Save();
        Task PutAsync(bool autoAccept = false, bool nested = true);
        Task PutButtonsAsync(bool autoAccept = false);
    }
}

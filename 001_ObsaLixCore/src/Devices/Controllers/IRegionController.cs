/*
 * Pushable and pullable region controller that is told when one region is exchanged for another.
 */
using ObsaLix.Core.Model;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IRegionController : IController, IPushable, IPullable
    {
        Task ExchangedRegions(Region currentRegion, Region newRegion);
    }
}

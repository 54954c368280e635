/*
 * Slot controller that pushes a single connector, updates a slot, fetches card data and reboots a
 * card's module.
 */
using ObsaLix.Core.Model;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface ISlotController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task PushConnectorAsync(Connector connector);

        Task UpdateAsync(Slot slot);

        Task GetCardDataForCardAsync(Card card);

        Task RebootModule(Card card);
    }


}

/*
 * Card-level operations for a media 4K input card: restarting its Ethernet, reading its settings
 * and internal storage settings, reading one connector's resolutions, and writing network
 * settings.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IMedia4KInputCardController : IController
    {
        Task RestartEthernetAsync(Media4KInputCard card);
        Task UpdateModuleOperationAsync(Card card);
        Task GetSettingsAsync(Media4KInputCard card);
        Task GetInternalStorageSettingsAsync(Media4KInputCard card);
        Task GetConnectorResolutionsAsync(Media4KInputConnector connector);
        Task PutNetworkSettingsAsync(AvipEthernetSettings networkSettings);
    }
}

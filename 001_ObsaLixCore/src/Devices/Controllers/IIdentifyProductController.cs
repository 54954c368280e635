/*
 * Reads the product's model number asynchronously as a string.
 */
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IIdentifyProductController : IController
    {
        Task<string> GetModelNumber();
    }
}

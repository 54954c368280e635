/*
 * Adds login and logout to a controller, with the logged-in user name held as a settable string.
 */
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IAuthenticationController : ObsaLix.Core.Devices.Controllers.IController
    {
        String LoggedInUser { get; set; }

        Task LoginAsync(String username, String password);

        Task LogoutAsync();
    }
}

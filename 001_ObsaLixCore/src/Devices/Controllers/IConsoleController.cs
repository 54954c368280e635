/*
 * Controller that sends one raw command string and completes asynchronously.
 */
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IConsoleController : IController
    {
        Task SendCommand(String command);
    }
}

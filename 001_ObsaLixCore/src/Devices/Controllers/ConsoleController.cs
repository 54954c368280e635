/*
 * Sends a caller-supplied command string as a CommandMessage through the inherited message
 * processor and waits for its response.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    public class ConsoleController : ControllerBase, IConsoleController
    {
        public async Task SendCommand(string command)
        {
            // Both flags are false, and any result of the call is dropped; only its completion is
            // awaited.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = command }, false, false);
        }
    }
}

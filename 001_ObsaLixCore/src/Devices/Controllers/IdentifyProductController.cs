/*
 * Asks the device for its model number by sending a command, awaiting the reply and returning the
 * reply's Model_Number value.
 */
namespace ObsaLix.Core.Devices.Controllers
{
	using System.Threading.Tasks;

	using Messaging.Messages;

	public class IdentifyProductController : ControllerBase, IIdentifyProductController
	{
		public async Task<string> GetModelNumber()
		{
			var modelNumberIMessage = await this.MessageProcessor.SendWaitResponseAsync(new CommandMessage() { CommandText = "CORIOmax.Model_Number" });
			return modelNumberIMessage.GetValue("Model_Number");
		}
	}
}

/*
 * Reads the device's front panel and its buttons into Device.Configuration.FrontPanel and writes
 * them back, as one step of the PushPullController pull and push sequence. A pull builds a fresh
 * panel model, fills it from the "FrontPanel" read response, then lists the button children and
 * reads each one in turn. A push writes the panel object and then, by default, every button in the
 * list. Save sends a separate command asking the device to store the front panel.
 */
using System;
using System.Threading.Tasks;
using System.Xml.Linq;

using ObsaLix.Core.Model.FrontPanels;

using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
	public class FrontPanelController
	 : PushPullController
	 , IFrontPanelController
	{
		public override int PullOrder { get { return 1100; } }
		public override int PushOrder { get { return 1100; } }

		protected override async Task OnPullAsync()
		{
			await GetAsync();
		}

		protected override Task OnPushAsync()
		{
			return PutAsync();
		}

		public async Task GetAsync()
		{
			// The panel is replaced before reading, so values left from an earlier pull do not
			// carry over.
			Device.Configuration.FrontPanel = ModelBuilder.Create<FrontPanel>(new { Configuration = Device.Configuration, });

			IMessage message = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = "FrontPanel" , });
			System.Xml.Linq.XElement frontPanelElement = Device.MakeXElement("FrontPanel", message);

			Device.Configuration.FrontPanel.Deserialise(frontPanelElement, Device, Device.Configuration);

			await GetButtonsAsync();
		}

		protected async Task GetButtonsAsync()
		{
			// Clearing first makes a repeated read rebuild the list instead of appending
			// duplicates.
			Device.Configuration.FrontPanel.Buttons.Clear();

			IMessage message = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = "FrontPanel.Buttons" , });

			foreach (string childPath in message.Response)
			{
				int number;

				// Only child paths that TryGetItemNumber accepts as "Button" entries are read, and
				// others are skipped. Buttons are fetched one after another in response order.
				if (Device.TryGetItemNumber(childPath, "Button",  out number))
				{
					FrontPanelButton frontPanelButton = await GetButtonAsync(number);
					
					Device.Configuration.FrontPanel.Buttons.Add(frontPanelButton);
				}
			}
		}

		protected async Task<FrontPanelButton> GetButtonAsync(int number)
		{
			IMessage message = await MessageProcessor.SendWaitResponseAsync(new ReadMessage() { CommandText = string.Format(FrontPanelButton.NameFormat, number) , });

			FrontPanelButton frontPanelButton = ModelBuilder.Create<FrontPanelButton>(new { Configuration = Device.Configuration, Number = number, });
			System.Xml.Linq.XElement frontPanelButtonElement = Device.MakeXElement("Button", message);

			frontPanelButton.Deserialise(frontPanelButtonElement, Device, Device.Configuration);

			return frontPanelButton;
		}
		
		public async Task PutAsync(bool autoAccept = false, bool nested = true)
		{
			await Device.PutObject(Device.Configuration.FrontPanel, autoAccept: autoAccept);

			// Passing nested false writes only the panel object and sends no button writes.
			if (nested)
			{
				await PutButtonsAsync(autoAccept);
			}
		}

		public async Task PutButtonsAsync(bool autoAccept = false)
		{
			foreach (FrontPanelButton frontPanelButton in Device.Configuration.FrontPanel.Buttons)
			{
				await PutButtonAsync(frontPanelButton, autoAccept);
			}
		}

		protected async Task PutButtonAsync(FrontPanelButton button, bool autoAccept = false)
		{
			await Device.PutObject(button, autoAccept: autoAccept);
		}

		public async Task Save()
		{
			await MessageProcessor.SendWaitResponseAsync(new CommandMessage() { CommandText = "System.SaveFrontPanel()" });
		}
	}
}

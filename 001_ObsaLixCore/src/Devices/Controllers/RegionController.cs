using System;
using System.Threading.Tasks;
using System.Xml.Linq;

using ObsaLix.Core.Messaging;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;

using MvvmCross.Platform;

namespace ObsaLix.Core.Devices.Controllers
{
	public class RegionController : PushPullController, IRegionController
	{
		public override int PullOrder { get { return 700; } }

		public override int PushOrder { get { return 700; } }

		protected override async Task OnPushAsync()
		{
			await this.PutAsync();
		}

		protected override async Task OnPullAsync()
		{
			await this.GetAsync();
		}

		public async Task GetAsync()
		{
			// The region list is emptied before any request, so if a read throws partway, the
			// configuration keeps only the regions added so far.
			this.Device.Configuration.Regions.Clear();

			var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "Regions" }, true, true);
			// Each returned name is kept only if TryGetRegionNumber extracts a number for the
			// "Region" prefix; other names are skipped.
			foreach (var name in response.Response)
			{
				string number;
				if (this.Device.TryGetRegionNumber(name, "Region", out number))
				{
					// Regions are fetched one at a time, each awaited before the next, so they are
					// added in the order the device listed them.
					var region = await this.GetAsync(number);
					this.Device.Configuration.Regions.Add(region);
				}
			}
		}

		public async Task<Region> GetAsync(string number)
		{
			Region region;

			var res = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = string.Format(Region.NameFormat, number) }, true, false);
			// The new region is built with the configuration and number, then filled from the
			// response wrapped as a "Region" element.
			region = this.ModelBuilder.Create<Region>(new { config = this.Device.Configuration, number = number });
			XElement elem = this.Device.MakeXElement("Region", res);
			region.Deserialise(elem, this.Device, this.Device.Configuration);

			return region;
		}

		public async Task PutAsync()
		{
			foreach (var region in this.Device.Configuration.Regions)
			{
				// Writes are sequential; an exception stops the loop, leaving later regions
				// unwritten.
				await this.PutAsync(region);
			}
		}

		public Task PutAsync(Region item)
		{
			return this.Device.PutObject(item, null, null, false);
		}

		public async Task ExchangedRegions(Region currentRegion, Region newRegion)
		{
			// The command text is the current region's full name, then ".Exchange(", the new
			// region's full name and ")"; the response is awaited but never inspected.
			await this.MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = currentRegion.FullName + ".Exchange(" + newRegion.FullName + ")" }, true, false);
		}
	}
}

/*
 * Reads the device's time and NTP settings with two read commands. Each reply is wrapped in an XML
 * element and deserialised into the configuration's TimeSettings or its NtpSettings. Pushing
 * writes both objects back through PutObject, but only when an RTC is present. The time object's
 * write passes callbacks that run the CurrentTime attribute through QuoteStringTypeConverter.
 */
namespace ObsaLix.Core.Devices.Controllers
{
	using System;
	using System.Threading.Tasks;
	using System.Xml.Linq;

	using ObsaLix.Core.Devices.CustomTypeConverters;
	using ObsaLix.Core.Messaging.Messages;

	using MvvmCross.Platform;

	public class TimeController : PushPullController, ITimeController
	{
		public override Int32 PullOrder => 200;
		public override Int32 PushOrder => 200;

		/// <summary>
		/// Time is read first, then NTP; each call is awaited in turn, so the two requests never
		/// overlap.
		/// </summary>
		protected async override Task OnPullAsync()
		{
			await this.GetTimeAsync();
			await this.GetNtpAsync();
		}

		protected override Task OnPushAsync()
		{
			return this.PutAsync();
		}

		/// <summary>
		/// Refreshes only the time settings and leaves the NTP settings as they were last pulled.
		/// </summary>
		public async Task UpdateAsync()
		{
			await this.GetTimeAsync();
		}

		public async Task GetTimeAsync()
		{
			var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "System.Time" });
			// The reply is wrapped in a Time element so TimeSettings can deserialise it against
			// this device and its configuration.
			var timeXml = this.Device.MakeXElement("Time", response);

			this.Device.Configuration.TimeSettings.Deserialise(timeXml, this.Device, this.Device.Configuration);
		}

		public async Task GetNtpAsync()
		{
			var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "System.Time.Ntp" });
			var timeXml = this.Device.MakeXElement("Ntp", response);
			this.Device.Configuration.TimeSettings.NtpSettings.Deserialise(timeXml, this.Device, this.Device.Configuration);
		}

		public async Task PutAsync()
		{
			// Without an RTC nothing is written, so the NTP settings are skipped as well, not just
			// the time.
			if (this.Device.Configuration.TimeSettings.IsRtcPresent)
			{
				await this.Device.PutObject(
					this.Device.Configuration.TimeSettings,
					(xItem) =>
					{
						TimeController.PreProcessTimeProperties(xItem);
					},
					(xItem) =>
					{
						TimeController.PostProcessTimeProperties(xItem);
					});

				await this.Device.PutObject(
					this.Device.Configuration.TimeSettings.NtpSettings);
			}
		}

		private static void PreProcessTimeProperties(XElement xIPStream)
		{
			// Quote datetime strings
			XAttribute currentTimeXAttribute = xIPStream.Attribute("CurrentTime");
			if (currentTimeXAttribute != null)
			{
				QuoteStringTypeConverter quoteStringTypeConverter = new QuoteStringTypeConverter();
				currentTimeXAttribute.Value = quoteStringTypeConverter.ConvertFrom(currentTimeXAttribute.Value);
			}
		}

		/// <summary>
		/// Applies ConvertTo to CurrentTime, the counterpart of the ConvertFrom step in
		/// PreProcessTimeProperties, and does nothing when the attribute is missing.
		/// </summary>
		private static void PostProcessTimeProperties(XElement xIPStream)
		{
			XAttribute currentTimeXAttribute = xIPStream.Attribute("CurrentTime");
			if (currentTimeXAttribute != null)
			{
				QuoteStringTypeConverter quoteStringTypeConverter = new QuoteStringTypeConverter();
				currentTimeXAttribute.Value = (String)quoteStringTypeConverter.ConvertTo(currentTimeXAttribute.Value);
			}
		}
	}
}

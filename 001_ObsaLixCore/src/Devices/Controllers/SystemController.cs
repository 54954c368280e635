using System;
using System.Threading.Tasks;
using System.Linq;
using System.Xml.Linq;
using ObsaLix.Core.Messaging.Messages;

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// A device controller for the device root
    /// </summary>
    public class SystemController : PushPullController, ISystemController
    {
        /// <summary>
        /// Pull and push share the same order value, which sets this controller's place relative to
        /// the other controllers.
        /// </summary>
        public override int PullOrder => 100;

        public override int PushOrder => 100;

        /// <summary>
        /// Called internally by Pull() to pull all information from the device.
        /// </summary>
        protected override async Task OnPullAsync()
        {
            // Get all data
            await GetAsync();
		}

		/// <summary>
		/// Called internally by Push() to push all settings to the device.
		/// </summary>
		protected override async Task OnPushAsync()
        {
			// Pushes only the attributes PutAsync sends individually, not the whole settings set.
			await PutAsync();
        }

        /// <summary>
        /// Acquires all settings from the root device. Blocks to wait for reply.
        /// </summary>
        public async Task GetAsync()
        {
            // Get settings of unit
            await GetCORIOmaxAsync();
            // All three reads deserialise into the same SystemSettings, so a value present in more
            // than one response ends up with the one read last.
            await GetSystemAsync();
            await GetSystemConstraintsAsync();
        }

        /// <summary>
        /// Acquires all System Constraints settings from the root device. Blocks to wait for reply.
        /// </summary>
        public async Task GetSystemConstraintsAsync()
        {
			//Fetch the Constraints
			IMessage resp = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "System.Constraints" });

			//Deserialise the settings
			var xml = Device.MakeXElement("Constraints", resp);
            // The response is wrapped under a "Constraints" root before deserialising.
            Device.Configuration.SystemSettings.Deserialise(xml, Device, Device.Configuration);
        }

        /// <summary>
        /// Acquires all System settings from the root device. Blocks to wait for reply.
        /// </summary>
        public async Task GetSystemAsync()
        {
			//Fetch System
			IMessage resp = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "System" });

			//Deserialise the settings
			var xml = Device.MakeXElement("System", resp);
            Device.Configuration.SystemSettings.Deserialise(xml, Device, Device.Configuration);
        }

        /// <summary>
        /// Acquires all CORIOmax settings from the root device. Blocks to wait for reply.
        /// </summary>
        public async Task GetCORIOmaxAsync()
        {
            // Fetch CORIOmax
            IMessage resp = await MessageProcessor.SendWaitResponseAsync(new ReadMessage
            {
                CommandText = "CORIOmax"
            });

			// Deserialise the xml to settings
			var xml = Device.MakeXElement("CORIOmax", resp);
            Device.Configuration.SystemSettings.Deserialise(xml, Device, Device.Configuration);
            // Cached replies are kept per firmware version.
            MessageProcessor.CachedMessageHandler.FirmwareVersion = Device.Configuration.SystemSettings.Software_Version;
        }

        /// <summary>
        /// Push settings to Unit
        /// </summary>
        public async Task PutAsync()
        {
            // Serialise
            var xml = new XElement("System");
            Device.Configuration.SystemSettings.Serialise(xml, Device);

            // Encapsulate the strings into quotes (unit requires them)
            if (xml.Attribute("Unit_Description") != null)
            {
                // The unit expects string values in quotes, so only this local copy is wrapped;
                // the settings object keeps the unquoted text.
                xml.Attribute("Unit_Description").Value = "\"" + xml.Attribute("Unit_Description").Value + "\"";
            }

            // Write to unit: Only push those that can be pushed individually.
            var putXML = new XElement("System");
            // Only these two attributes are sent, because the rest of the serialised settings
            // cannot be written one by one. Add(null) is ignored by XElement, so an absent
            // attribute is simply left out.
            putXML.Add(xml.Attribute("Unit_Description"),
						xml.Attribute("Preset_Easing"));
            await Device.PutAndUpdateProperties(putXML, "System");

            // Deserialise to avoid overwriting wrong quoted strings
            if (xml.Attribute("Unit_Description") != null)
            {
                // Restores the text from the pushed element before deserialising, so the quotes
                // added for the wire do not end up stored in the settings. If the pushed element
                // has no description the value falls back to "No Name".
                xml.Attribute("Unit_Description").Value = putXML.Attribute("Unit_Description")?.Value ?? "No Name";
            }
            // Reads the full serialised set back in, so the settings reflect whatever the put
            // returned for the pushed attributes.
            Device.Configuration.SystemSettings.Deserialise(xml, Device, Device.Configuration);
        }

        /// <summary>
        /// Returns the current API version of the Unit
        /// </summary>
        /// <returns>Version instance</returns>
        public async Task<Version> GetAPIVersion()
        {
            // The reply is expected to carry an "API_Version" value; Version.Parse throws if it is
            // missing or not in major.minor[.build[.revision]] form.
            var resp = await MessageProcessor.SendWaitResponseAsync(new CommandMessage() { CommandText = "System.API_Version" });
            var args = resp.GetValue("API_Version");
            return Version.Parse(args);
        }

        /// <summary>
        /// Starts batching, meaning a group processing of settings before deploying.
        /// The batch must be ended with the EndBatch()-Method before settings are active.
        /// Call this method before changing any settings. This is a device level method.
        /// </summary>
        public async Task StartBatchAsync(bool bypassRules = true)
        {
            // With bypassRules true the command becomes "StartBatch(1)"; with false it is
            // "StartBatch()" with an empty argument.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "StartBatch(" + ((bypassRules) ? "1" : "") + ")" });
        }

        /// <summary>
        /// Ends batching, meaning a group processing of settings before deploying.
        /// The batch must be ended with the EndBatch()-Method before settings are active.
        /// The group deployment requires less mixingtime by the firmware and will therefore have a smoother look.
        /// </summary>
        public async Task EndBatchAsync()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "EndBatch()" });
        }

        /// <summary>
        /// Monolithic save of all system settings by a single message.
        /// </summary>
        public async Task SaveSystemSettings()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.SaveSystemSettings()" });
        }

        /// <summary>
        /// Backups to an SD card
        /// </summary>
        public async Task BackupToSDCardAsync()
        {
            // Unlike the plain command calls, backup, restore from SD and factory reset check the
            // reply and throw with the first error's description.
            var resp = await MessageProcessor.SendWaitResponseAsync(new BackupToSDCardMessage());
            // Check for errors
            if (resp.HasErrors)
                throw new BackupToSDCardFailedException(resp.Errors.First().Description);
        }

        /// <summary>
        /// Restores from an SD card
        /// </summary>
        public async Task RestoreFromSDCardAsync()
        {
            var resp = await MessageProcessor.SendWaitResponseAsync(new RestoreFromSDCardMessage());
            // Check for errors
            if (resp.HasErrors)
                throw new RestoreFromSDCardFailedException(resp.Errors.First().Description);
        }

        /// <summary>
        /// Restores all objects from persistent memory
        /// </summary>
        public async Task RestoreSettingsAsync()
        {
            // Reloads objects from persistent memory on the unit; the local settings are not
            // updated here, so a pull is needed to see the result.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.RestoreAll()" });
        }

        /// <summary>
        /// Clears all settings on the device by resetting to factory settings
        /// </summary>
        public async Task ClearSettingsAsync()
        {
            // A failed reset surfaces as FactoryResetFailedException rather than being ignored.
            var resp = await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.ClearSavedSettings()" });
            // Check for errors
            if (resp.HasErrors)
                throw new FactoryResetFailedException(resp.Errors.First().Description);
        }

        /// <summary>
        /// Restarts the DALTALIN unit
        /// </summary>
        public async Task RestartUnit()
        {
            // The reply is awaited but not checked for errors.
            await MessageProcessor.SendWaitResponseAsync(new RestartMessage());
        }

        /// <summary>
        /// Saves only settings changed since power on.
        /// </summary>
        public async Task SaveLiveConfig()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.SaveLiveConfig()" });
        }

        /// <summary>
        /// Saves all visible settings to persistent memory.
        /// </summary>
        public async Task SaveAllSettings()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.SaveAllSettings()" });
        }

        /// <summary>
        /// Enters the system into standby, where all processing ends
        /// </summary>
        public async Task EnterStandbyAsync()
        {
            // Standby on and off use the same property assignment with different values.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.StandbyMode = On" });
        }

        /// <summary>
        /// Exits the system from stand-by
        /// </summary>
        public async Task ExitStandbyAsync()
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = "System.StandbyMode = Off" });
        }
    }
}

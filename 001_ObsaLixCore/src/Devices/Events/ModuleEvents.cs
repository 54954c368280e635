/*
 * Handles MODULE device events. Each handler looks up the named card among the configuration
 * slots, ignoring case. It then updates the card or its slot data and/or publishes a messenger
 * message about the change. Status handling captures the old status before overwriting it, so
 * listeners get both values. Every handler returns true.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on modules.</para>
    /// </summary>
    public class ModuleEvents : EventBase
    {
        public const string CategoryID = "MODULE";

        public ModuleEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// The event fields are [module name, status text].
        /// </summary>
        public bool STATUS(IList<string> data)
        {
            var module = this.GetModule(data[0]);
            var value = data[1];
            // The old status must be read before the property is set below, or the message would
            // carry the new status twice.
            var oldStatus = module.Status;

            module.SetPropertyFromString(nameof(Card.Status), value, false);

            Messenger.Publish<ModuleStatusUpdateMessage>(
                new ModuleStatusUpdateMessage(this, module, oldStatus, (ModuleStatus)Enum.Parse(typeof(ModuleStatus), value, true)));

            return true;
        }

        public bool UPDATE_TRANSFER_PROGRESS(IList<string> data)
        {
            var module = this.GetModule(data[0]);
            var value = -1;
            int.TryParse(data[1], out value);

            // A negative percentage is not published.
            if (value >= 0)
            {
                Messenger.Publish<ModuleUpdateTransferProgressMessage>(new ModuleUpdateTransferProgressMessage(this, module, value));
            }

            return true;
        }

        public bool UPDATE_TRANSFER_FINISHED(IList<string> data)
        {
            var module = GetModule(data[0]);
            // The result name is parsed ignoring case, and an unknown name throws before the
            // message is published.
            var value = (UpdateTransferResult)Enum.Parse(typeof(UpdateTransferResult), data[1], true);

            Messenger.Publish<ModuleUpdateTransferFinishedMessage>(new ModuleUpdateTransferFinishedMessage(this, module, value));

            return true;
        }

        /// <summary>
        /// The event fields are [module name, alert name, temperature].
        /// </summary>
        public bool CORE_TEMPERATURE_ALERT(IList<string> data)
        {
            var module = this.GetModule(data[0]);
            var alert = (ModuleHealthAlerts)Enum.Parse(typeof(ModuleHealthAlerts), data[1], true);
            int tempValue = -1;
            int.TryParse(data[2], out tempValue);

            // A negative temperature leaves the stored CoreTemperature unchanged.
            if (tempValue > -1)
            {
                module.Slot.Carddata.SetPropertyFromString("CoreTemperature", tempValue.ToString(), false);
            }

            var alerts = module.Slot.Carddata.Alerts;

            // Clears both temperature flags and then adds the new one, so only the latest
            // temperature alert stays set and other alert flags are kept. For example, RunningHot
            // plus any other flags, followed by an OverTemperature event, becomes OverTemperature
            // plus those same other flags.
            alerts &= ~(ModuleHealthAlerts.RunningHot | ModuleHealthAlerts.OverTemperature);
            alerts |= alert;

            // The result is written back before publishing, because the alert message reads Alerts
            // from the slot data when it is accessed.
            module.Slot.Carddata.Alerts = alerts;

            Messenger.Publish<ModuleCoreTemperatureAlertMessage>(new ModuleCoreTemperatureAlertMessage(this, module));

            return true;
        }

        public bool NETWORK_LINK_SPEED_CHANGED(IList<string> data)
        {
            var module = this.GetModule(data[0]);
            var linkSpeed = -1;
            int.TryParse(data[1], out linkSpeed);

            // Only a Media4KInputCard takes the link speed. Other card types and negative speeds
            // are ignored.
            if (module is Media4KInputCard && linkSpeed >= 0)
            {
                (module as Media4KInputCard).AvipEthernetSettings.LinkSpeed = linkSpeed;
            }

            return true;
        }

        /// <summary>
        /// Names are compared after ToUpperInvariant, so "slot1" and "SLOT1" match the same card.
        /// Returns null when no card matches.
        /// </summary>
        private Card GetModule(string moduleName) => this.Device.Configuration.Slots.FirstOrDefault(i => i.Card.FullName.ToUpperInvariant() == moduleName.ToUpperInvariant())?.Card;
    }
}

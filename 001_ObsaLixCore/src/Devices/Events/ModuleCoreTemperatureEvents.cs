using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on core temperature of modules.</para>
    /// </summary>
    public class ModuleCoreTemperatureEvents : EventBase
    {
        public const string CategoryID = "MODULE_CORE_TEMPERATURE";

        public ModuleCoreTemperatureEvents() : base(CategoryID)
        {
            // This category is not subscribed automatically.
            this.AutoSubscribe = false;
        }

        public bool CHANGED(IList<string> data)
        {
            var module = this.GetModule(data[0]);
            int value = -1;
            // An unparsable value leaves -1, which makes the update below be skipped.
            int.TryParse(data[1], out value);

            if (value > -1)
            {
                // An unknown module name makes module null and this line throws.
                module.Slot.Carddata.CoreTemperature = value;
            }

            return true;
        }

        /// <summary>
        /// Module names are compared without regard to case.
        /// </summary>
        private Card GetModule(string moduleName) => this.Device.Configuration.Slots.FirstOrDefault(i => i.Card.FullName.ToUpperInvariant() == moduleName.ToUpperInvariant())?.Card;
    }
}

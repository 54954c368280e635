using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on change of factory preset etc.</para>
    /// </summary>
    public class PresetEvents : EventBase
    {
        public const string CategoryID = "PRESET";

        public PresetEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// Fields arrive as preset number, layout number and name; the message takes the name
        /// before the layout.
        /// </summary>
        public bool TAKE(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            // Both numbers must be integers or int.Parse throws.
            int presetNumber = int.Parse(data[0]);
            int layoutNumber = int.Parse(data[1]);
            string presetName = data[2];
            Messenger.Publish<PresetTakeMessage>(new PresetTakeMessage(this, presetNumber, presetName, layoutNumber));
            return true;
        }

        public bool COMPLETE(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            int presetNumber = int.Parse(data[0]);
            int layoutNumber = int.Parse(data[1]);
            string presetName = data[2];
            Messenger.Publish<PresetCompleteMessage>(new PresetCompleteMessage(this, presetNumber, presetName, layoutNumber));
            return true;
        }
    }
}

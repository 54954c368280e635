/*
 * Handles OUTPUT device events. Each handler acts only when the device's SynchronizationMode is
 * ChangesOnly, and otherwise returns true without doing anything. Handlers find the output by
 * exact FullName among Device.Configuration.AllOutputs. They apply the reported property inside a
 * SuspendImmediateMode scope, which `using` disposes even if setting the property throws.
 */
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes device outputs such as sdi and ip connectors.</para>
    /// </summary>
    public class OutputEvents : EventBase
    {
        public const string CategoryID = "OUTPUT";

        public OutputEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// The event fields are [output name, property, value]. PROPERTY_CHANGED handles the same
        /// layout in the same way.
        /// </summary>
        public bool STATUS_GROUP(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            var channel = this.GetChannel(data[0]);
            string prop = data[1];
            string value = data[2];

            using (new SuspendImmediateMode(this.Device))
            {
                // Does nothing when no output has that name.
                channel?.SetPropertyFromString(prop, value, true);
            }

            return true;
        }

        public bool AUDIO_FOLLOW_WINDOW_CHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            // The channel is null when the output is unknown or is not an AudioOutputConnector,
            // and then nothing is set.
            var channel = this.GetChannel(data[0]) as AudioOutputConnector;
            var window = this.GetWindow(data[1]);
            // An unknown window name falls back to window number 1. For example, an empty or
            // unmatched name sets AudioFollowWindow to "1".
            int audioFollowWindowNumber = window?.Number ?? 1;

            using (new SuspendImmediateMode(this.Device))
            {
                channel?.SetPropertyFromString(nameof(AudioOutputConnector.AudioFollowWindow), audioFollowWindowNumber.ToString(), true);
            }

            return true;
        }

        public bool PROPERTY_CHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            var channel = this.GetChannel(data[0]);
            string prop = data[1];
            string value = data[2];

            using (new SuspendImmediateMode(this.Device))
            {
                channel?.SetPropertyFromString(prop, value, true);
            }

            return true;
        }

        private OutputConnector GetChannel(string channelName) => Device.Configuration.AllOutputs.FirstOrDefault(i => i.FullName == channelName);

        /// <summary>
        /// The name must match FullName exactly. Returns null when no window matches.
        /// </summary>
        private Window GetWindow(string windowName) => Device.Configuration.Windows.FirstOrDefault(w => w.FullName == windowName);
    }
}

/*
 * Applies input connector notifications to the local configuration. STATUS_GROUP and
 * PROPERTY_CHANGED both take the input's full name, a property name and its string value, find the
 * input among all inputs, and set the property inside a SuspendImmediateMode scope. Nothing
 * changes unless the device synchronises changes only, and events for unknown inputs are dropped;
 * both handlers still return true, so Invoke reports them as handled.
 */
using System.Collections.Generic;
using System.Linq;

using MvvmCross.Platform;
using MvvmCross.Platform.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;


using ObsaLix.Core.Model;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Devices.Scoping;

namespace ObsaLix.Core.Devices.Events
{
    public class InputEvents : EventBase
    {
        public const string CategoryID = "INPUT";

        public InputEvents()
            : base(CategoryID) { }

        public bool STATUS_GROUP(IList<string> data)
        {
            if (Device.SynchronizationMode == SynchronizationMode.ChangesOnly)
            {
                var channel = GetChannel(data[0]);
                var propertyName = data[1];
                var propertyValue = data[2];

                using (new SuspendImmediateMode(base.Device))
                {
                    if (channel != null)
                        channel.SetPropertyFromString(propertyName, propertyValue, true);
                }
            }
            return true;
        }

        public bool PROPERTY_CHANGED(IList<string> data)
        {
            if (Device.SynchronizationMode == SynchronizationMode.ChangesOnly)
            {
                var channel = GetChannel(data[0]);
                var propertyName = data[1];
                var propertyValue = data[2];

                using (new SuspendImmediateMode(base.Device))
                {
                    if (channel != null)
                        channel.SetPropertyFromString(propertyName, propertyValue, true);
                }
            }
            return true;
        }

        private InputConnector GetChannel(string channelName)
        {
            // Matches on FullName; the first match wins, and null is returned when none exists.
            return Device.Configuration.AllInputs.FirstOrDefault(i => i.FullName == channelName);
        }
    }
}

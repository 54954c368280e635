using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on windows configuration such as splitter layout and input connector.</para>
    /// </summary>
    public class WindowEvents : EventBase
    {
        public const string CategoryID = "WINDOW";

        public WindowEvents() : base(CategoryID)
        {
        }

        public bool INPUT(IList<string> data)
        {
            // Window changes are applied only in ChangesOnly sync mode.
            if (Device.SynchronizationMode != SynchronizationMode.ChangesOnly)
                return true;

            var window = this.GetWindow(data[0]);
            // GetInput never returns null; an unknown name maps to NoInputConnector, so
            // input.FullName is safe.
            var input = this.GetInput(data[1]);

            // An unknown window is skipped here, but the message below is still published with a
            // null window.
            window?.SetPropertyFromString(nameof(Window.Input), input.FullName, true);

            Messenger.Publish<WindowInputChangedMessage>(new WindowInputChangedMessage(this, window, input));

            return true;
        }

        private Window GetWindow(string windowName) => Device.Configuration.Windows.FirstOrDefault(i => i.FullName == windowName);

        /// <summary>
        /// Both video input lists are searched by full name, with NoInputConnector as the fallback.
        /// </summary>
        private VideoInputConnector GetInput(string inputName) => Device.Configuration.AllVideoInputs.FirstOrDefault(i => i.FullName == inputName) ?? InputConnector.NoInputConnector;
    }
}

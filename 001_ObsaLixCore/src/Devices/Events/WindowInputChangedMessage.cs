/*
 * Carries the change of a window's video input on the messenger. WindowEvents passes
 * NoInputConnector when the input name is unknown.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class WindowInputChangedMessage : MvxMessage
    {
        /// <summary>
        /// May be null when the event named an unknown window.
        /// </summary>
        public Window Window { get; protected set; }

        public VideoInputConnector Input { get; protected set; }

        public WindowInputChangedMessage(object sender, Window window, VideoInputConnector input) : base(sender)
        {
            this.Window = window;
            this.Input = input;
        }
    }
}

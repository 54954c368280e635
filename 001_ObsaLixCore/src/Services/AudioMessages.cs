/*
 * Messenger payloads that ask for a canvas's audio to come either from a given input connector or
 * from a chosen window. Each one carries its sender, the target canvas and the selection.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Services
{
    public class RequestSelectListenToSourceMessage : MvxMessage
    {
        public Canvas Canvas { get; protected set; }
        public InputConnector Channel { get; protected set; }

        public RequestSelectListenToSourceMessage(object sender, Canvas canvas, InputConnector channel) : base(sender)
        {
            Canvas = canvas;
            Channel = channel;
        }
    }

    public class RequestSelectWindowToFollowMessage : MvxMessage
    {
        public Canvas Canvas { get; protected set; }
        public Window Window { get; protected set; }

        public RequestSelectWindowToFollowMessage(object sender, Canvas canvas, Window window) : base(sender)
        {
            Canvas = canvas;
            Window = window;
        }
    }
}

using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Messaging
{
    public class MessageProcessorConsoleMessage : MvxMessage
    {
        public MessageProcessorConsoleMessage(object sender, string consoleMessage) : base(sender)
        {
            ConsoleMessage = consoleMessage;

            // Masks values of password fields for the console, e.g. "X_Password = abc" becomes
            // "X_Password = ********"; left as is when the text has more than one '='.
            if (ConsoleMessage.ToUpperInvariant().Contains("_PASSWORD"))
            {
                var parts = ConsoleMessage.Split('=');
                if (parts.Length == 2)
                {
                    ConsoleMessage = parts[0] + " = ********";
                }
            }
        }

        public string ConsoleMessage { get; set; }
    }
}

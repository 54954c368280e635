using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Messaging
{
    public class MessageProcessorConsoleMessage : MvxMessage
    {
        public MessageProcessorConsoleMessage(object sender, string consoleMessage) : base(sender)
        {
            ConsoleMessage = consoleMessage;

            // Masks values of password fields for the console, e.g. "X_Password = abc" becomes
            // "X_Password = ********"; everything after the first '=' is masked.
            if (ConsoleMessage.ToUpperInvariant().Contains("_PASSWORD"))
            {
                var parts = ConsoleMessage.Split(new[] { '=' }, 2);
                if (parts.Length == 2)
                {
                    ConsoleMessage = parts[0] + " = ********";
                }
            }
        }

        public string ConsoleMessage { get; set; }
    }
}

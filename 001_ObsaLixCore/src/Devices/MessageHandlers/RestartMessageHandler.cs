/*
 * Two handlers that recognise device info lines announcing a reboot and an automatic logout by
 * their fixed prefix; each hands the callback supplied by its creator to the base handler.
 */
namespace ObsaLix.Core.Devices.MessageHandlers
{
    using System;
    using Core.Messaging.Handlers;

    public class RestartMessageHandler : MessageHandler
    {
        public RestartMessageHandler(Func<string,bool> handler) : base(handler) { }

        public override bool CanHandle(string line)
        {
            return line.StartsWith("!Info : Rebooting");
        }
    }

    public class AutomaticLogoutMessageHandler : MessageHandler
    {
        public AutomaticLogoutMessageHandler(Func<string, bool> handler) : base(handler) { }

        public override bool CanHandle(string line)
        {
            return line.StartsWith("!Info : User Automatically Logged Out");
        }
    }
}

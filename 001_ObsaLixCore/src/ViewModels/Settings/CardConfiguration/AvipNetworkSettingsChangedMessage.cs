/*
 * A messenger message that carries the input card whose AVIP network settings changed, together
 * with the sender required by MvxMessage.
 */
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
    public class AVIPNetworkSettingsChangedMessage : MvxMessage
    {
        public AVIPNetworkSettingsChangedMessage(object sender, Media4KInputCard card) : base(sender)
        {
            Card = card;
        }

        public Media4KInputCard Card { get; set; }
    }
}

/*
 * A placeholder card with the NULL card type and the null slot, exposing no connectors.
 */
using System.Collections.Generic;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model.Animations;
using MvvmCross.Platform;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Devices;
using System.Xml.Serialization;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Model
{
    public class NullCard : Card
    {
        public NullCard()
        {
            SetValue(NULL, "CardType");
            SetValue(Slot.NullSlot, "Slot");
        }
        /// <summary>
        /// yield break produces an empty sequence, so callers can enumerate it without a null
        /// check.
        /// </summary>
        public override IEnumerable<Connector> GetConnectors()
        {
            yield break;
        }
    }
}

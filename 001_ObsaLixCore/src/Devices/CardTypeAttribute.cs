using System;

namespace ObsaLix.Core.Devices
{
    /// <summary>
    /// This attribute stores the device card type identifier of a card class.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class,
                    Inherited = true,
                    AllowMultiple = false)]
    public class CardTypeAttribute : Attribute
    {
        public CardTypeAttribute(string cardType)
        {
            // Used to tie a card class to the card type string of the device.
            this.CardTypeID = cardType;
        }

        public string CardTypeID
        {
            get;
            private set;
        }
    }
}

using ObsaLix.Core.Devices;
using System;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines a slot to be used in <see cref="CORIOmaster"/> chassis
    /// </summary>
    public class Slot : DaltalinBase
    {
        /// <summary>
        /// Formatting for slot name
        /// </summary>
        public static readonly string NameFormat = "Slot{0}";


        /// <summary>
        /// Defines a null_slot to represent an empty slot
        /// </summary>
        public static readonly Slot NullSlot = new NullSlot();

        private Card _card = Card.NullCard;
        private Carddata _carddata;


        /// <summary>
        /// Creates a <see cref="Slot"/> instance object
        /// </summary>
        public Slot()
        {            
        }


        /// <summary>
        /// Gets or sets the number of the slot.
        /// </summary>
        [DeviceReadOnlyProperty]
        public int Number
        {
            // The cast fails if Number is read before a value has been set.
            get { return (int)GetValue("Number"); }
            set
            {
                SetValue(value, "Number");
                // FullName is derived from the number, so slot 3 becomes "Slot3".
                FullName = string.Format(NameFormat, Number);               
            }
        }


        /// <summary>
        /// Gets or sets a <see href="Card"/> entry in the slot.
        /// </summary>
        [DeviceReadOnlyProperty]
        public Card Card
        {
            get { return _card; }
            set
            {
                // Slot needs to positional properties set before it binds to events
                value.Slot = this;
                value.Configuration = Configuration;

                Set(ref _card, value);
            }
        }


        /// <summary>
        /// Gets or sets a carddata entry in the slot.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public Carddata Carddata
        {
            get { return _carddata; }
            // Null assignments are ignored, so once set, Carddata can never be cleared back to
            // null.
            set { if (value != null) Set(ref _carddata, value); }
        }
               

        /// <summary>
        /// This method is called when this model is being serialised
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            node.Add(new XAttribute("Number", Number));

            var cardType = Card.GetType();
            // The element is named after the card's runtime type, and OnDeserialise relies on that
            // name to find the type again.
            var cardElement = new XElement(cardType.Name);
            node.Add(cardElement);
            Card.OnSerialise(cardElement, manager);
        }


        /// <summary>
        /// This method is called when this model is being deserialised
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // Throws if the Number attribute is missing or not an integer.
            Number = int.Parse(node.Attribute("Number").Value);

            // Only the first child element is read; First throws if the slot has no child element.
            var cardNode = node.Elements().First();
            var cardName = cardNode.Name.ToString();

            // Matches by suffix of the full type name, so two types ending in the same text make
            // SingleOrDefault throw; an unknown name leaves the current card in place.
            var cardType = GetType().GetTypeInfo().Assembly.DefinedTypes.SingleOrDefault(t => t.FullName.EndsWith(cardName));
            if (cardType != null)
            {
                // Find card type from its Name
                var card = Configuration.ModelBuilder.Create(cardType.AsType(), new { Configuration }) as Card;
                // Card's own state from the node is not deserialised here; only its type is
                // restored.
                Card = card;
               
            }
        }


        /// <summary>
        /// Returns a string representation of <see cref="Slot"/> object
        /// </summary>
        /// <returns> A string of <see cref="Slot"/>.</returns>
        public override string ToString()
        {
            return string.Format("{0} [{1}]", base.ToString(), Card);
        }
    }


    /// <summary>
    /// Defines a null slot
    /// </summary>
    public class NullSlot : Slot
    {
        /// <summary>
        /// Creates a <see cref="Slot"/> instance object
        /// </summary>
        public NullSlot()
        {
            // FullName is set as a default value, marking this slot as the empty placeholder.
            SetValue(NULL, "FullName", Operation.DefaultValue, true);
        }
    }
}

using ObsaLix.Core.Devices;
using ObsaLix.Core.Resources;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Defines card data for a card in a slot
    /// </summary>
    public class Carddata : DaltalinBase
    {
        /// <summary>
        /// Starts as NullCard until Create assigns the real card.
        /// </summary>
        private Card _card = Card.NullCard;


        /// <summary>
        /// Gets or sets the name alias of the card from the configured xml file
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias
        {
            get { return base.Alias; }
            set { base.Alias = value; }
        }


        /// <summary>
        /// Gets or sets the name of the card from the configured xml file
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string FullName
        {
            get { return base.FullName; }
            set { base.FullName = value; }
        }


        /// <summary>
        /// Gets or sets the card
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public Card Card
        {
            get { return _card; }
            set { _card = value; }
        }


        /// <summary>
        /// Gets or sets the core temperature of the card
        /// </summary>
        [DeviceReadOnlyProperty]
        public int CoreTemperature
        {
            get { return (int)GetValue("CoreTemperature"); }
            // Health values bypass undo tracking because they come from the device rather than
            // from user edits.
            set { SetValueNoTrackUndo(value, "CoreTemperature"); }
        }


        /// <summary>
        /// Gets or sets the alert state of the card.
        /// </summary>
        [DeviceReadOnlyProperty]
        public ModuleHealthAlerts Alerts
        {
            get { return (ModuleHealthAlerts)GetValue("Alerts"); }
            set
            {
                SetValueNoTrackUndo(value, "Alerts");
                // Recomputes the temperature error after every alert update.
                UpdateCoreTemperatureError();
            }
        }


        private void UpdateCoreTemperatureError()
        {
            // Reads the alerts through Card.Slot.Carddata, not this instance, so it needs the card
            // to be placed in a slot whose Carddata is set.
            if (Card.Slot.Carddata.Alerts.HasFlag(ModuleHealthAlerts.OverTemperature))
                AddError(LocalStrings.Module_Health_ToolTip_OverTemperature, "CoreTemperature");
            else
                RemoveError("CoreTemperature");
        }


        /// <summary>
        /// Creates a new instance of <see cref="Carddata"/> object
        /// </summary>
        public Carddata()
        {           
        }


        /// <summary>
        /// Associates this <see cref="Carddata"/> with the specified card.
        /// </summary>
        /// <param name="card"> The card <see cref="Card"/> that this data references</param>
        public void Create(Card card)
        {
            Card = card;
        }


        /// <summary>
        /// This method is called when this model is being deserialised
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialise(node, manager, parameters);
        }
    }
}

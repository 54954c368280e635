/*
 * Defines the abstract base for a card connector, whose name and default alias are built from the
 * slot number of its card and its own connector number. FullName is formatted from FullNameFormat
 * and AliasFormat fills AutoAlias. Alias swaps in that auto alias whenever the connector sits in a
 * slot and its alias is unset or equal to the full name. Subclasses provide ConnectorType and may
 * override the formats and the list of properties to poll.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    public abstract class Connector : DaltalinBase
    {
        private int _number;
        private Card _card = Card.NullCard;

        public Connector()
        {
            SetValue(0, "Number", Operation.DefaultValue, true);
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public abstract string ConnectorType { get;}

        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual string FullNameFormat { get { return "Slot{0}.{1}{2}"; } }

        /// <summary>
        /// Always derived from card slot, connector type and number, so assignments are discarded.
        /// With no card or slot the slot part is 0, e.g. "Slot0.In2".
        /// </summary>
        public override string FullName
        {
            get
            {
                return string.Format(FullNameFormat, Card?.Slot?.Number ?? 0, ConnectorType, Number);
            }
            set { }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual string AliasMatchFormat { get { return "^[s][0-9]+[o|i][0-9]+$"; } }

        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual string AliasFormat { get { return "s{0}?{1}"; } }

        [XmlIgnore]
        [InternalOnlyProperty]
        public string AutoAlias
        {
            get
            {
                // A connector outside a slot has no auto alias, so callers get an empty string
                // rather than "s0…".
                if (Card?.Slot == null) return "";
                // Example: slot 3, number 2 and the input format "s{0}i{1}" give "s3i2". That text
                // passes the base alias pattern of a letter followed by word characters.
                return string.Format(AliasFormat, Card.Slot.Number, Number);
            }
        }

        public override string Alias
        {
            get
            {
                var v = base.Alias;
                if (Card?.Slot != null)
                {
                    // if in a device it can have a circular alias that points to itself (because of higher alias priority)
                    // we therefore need to prevent this circular alias
                    if (v == NULL || v == FullName)
                    {
                        return AutoAlias;
                    }
                }
                return v;
            }
            set
            {
                // Only a slotted connector maps the NULL sentinel to its auto alias. Any other
                // value, and any value outside a slot, goes straight to the base setter and its
                // validation.
                if (Card?.Slot != null)
                {
                    if (value == NULL)
                    {
                        value = AutoAlias;
                    }
                }
                base.Alias = value;
            }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        [DoNotResetProperty]
        public Card Card
        {
            get { return _card; }
            set { _card = value; RaisePropertyChanged("Card"); }
        }

        [InternalOnlyProperty]
        public int Number
        {
            get { return _number; }
            set { _number = value; RaisePropertyChanged("Number"); }
        }

        /// <summary>
        /// Written through SetValueNoTrackUndo, so status updates record no undo step.
        /// </summary>
        [DeviceReadOnlyProperty]
        public Status Status
        {
            get { return (Status)GetValue("Status"); }
            set { SetValueNoTrackUndo(value, "Status"); } // by definition this is a read-only value
        }

        /// <summary>
        /// Yields nothing by default. Overrides append to the base sequence, so each level of the
        /// hierarchy adds its own entries.
        /// </summary>
        public virtual IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            yield break;
        }
    }
}

/*
 * Card models a module in a slot, keeping most values in the inherited value store and starting
 * with Status READY. Its full name comes from its slot number, and StatusMessage and the ready and
 * error flags are all read off Status. Each subclass supplies its own connectors.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Resources;

namespace ObsaLix.Core.Model
{
	public abstract class Card : DaltalinBase
	{
		public static readonly Card NullCard = new NullCard();
        private Slot _slot = Slot.NullSlot;

		public Card()
		{
			// These defaults are written with Operation.DefaultValue so a new card starts in the
			// READY state.
			SetValue(ModuleStatus.READY, "Status", Operation.DefaultValue, true);
			SetValue(string.Empty, "StatusMessage", Operation.DefaultValue, true);
		}

		/// <summary>
		/// The category of card that this card can be installed into, or all if it can be installed into any.
		/// </summary>
		[XmlIgnore]
		[InternalOnlyProperty]
		public AllowedCardCategory AllowedCardCategory {
			get { return (AllowedCardCategory)GetValue("AllowedCardCategory"); }
			set { SetValue(value, "AllowedCardCategory"); }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public virtual string FullNameFormat {
			get { return "Slot{0}"; }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public override string FullName {
			// With the base format, a card in slot 3 is named "Slot3". A subclass can change the
			// pattern through FullNameFormat. The fallback of 0 applies only when Slot is null.
			get { return string.Format(FullNameFormat, Slot?.Number ?? 0); }
			// Writes are ignored because the name is always derived from the slot.
			set { }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public override string Alias {
			get { return base.Alias; }
			set { base.Alias = value; }
		}

		[DeviceReadOnlyProperty]
		public string CardType {
			get { return (string)GetValue("CardType"); }
			private set { SetValue(value, "CardType"); }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public Slot Slot {
			get { return _slot; }
			// A null assignment is ignored, so Slot keeps its last non-null value, starting at
			// Slot.NullSlot.
			set { if (value != null) { Set(ref _slot, value, "Slot"); } }
		}

		/// <summary>
		/// Property used to display to the user what a card is currently doing.
		/// </summary>
		[XmlIgnore]
		[InternalOnlyProperty]
		public string CurrentOperation {
			get { return (string)GetValue("CurrentOperation"); }
			// This value is written with SetValueNoTrackUndo, not SetValue, as Status is too.
			set { SetValueNoTrackUndo(value, "CurrentOperation"); }
		}

		[XmlIgnore]
		[DeviceReadOnlyProperty]
		public ModuleStatus Status {
			get { return (ModuleStatus)GetValue("Status"); }
			set { SetValueNoTrackUndo(value, "Status"); }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public virtual string StatusMessage {
			get {
				var message = "Unknown";
				// READY, SHUTDOWN, BOOTING and UPDATING, and any status with no case here such as
				// UPDATEFAILED, all keep the text "Unknown".
				switch (Status) {
					case ModuleStatus.BOOTFAILED:
						message = LocalStrings.Module_Status_BootFailed;
						break;
					case ModuleStatus.CARDFAILED:
						message = LocalStrings.Module_Status_CardFailed;
						break;
					case ModuleStatus.BUSY:
						// While BUSY, the message is only the first entry that SplitCSV gives from
						// CurrentOperation.
						message = CurrentOperation.SplitCSV().FirstOrDefault(); 
						break;
					case ModuleStatus.READY:
						break;
					case ModuleStatus.SHUTDOWN:
						break;
					case ModuleStatus.BOOTING:
						break;
					case ModuleStatus.UPDATING:
						break;
				}
				return message; 
			}
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public bool IsModuleReady {
			get { return Status == ModuleStatus.READY; }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public bool ModuleHasError {
			// UPDATEFAILED counts as an error here, though StatusMessage has no text of its own
			// for it.
			get { return (Status == ModuleStatus.BOOTFAILED || Status == ModuleStatus.UPDATEFAILED || Status == ModuleStatus.CARDFAILED); }
		}

		public override string ToString()
		{
			return CardType;
		}

		public abstract IEnumerable<Connector> GetConnectors();
	}
}

/*
 * Resolution models a video timing, with horizontal and vertical active, porch and sync values, a
 * pixel clock, polarities and identifying fields, all kept in the value store. The totals and
 * frequencies are computed from these values on each read and never stored. Every timing setter
 * raises a change for all properties so that the derived values refresh. SerializationOrder fixes
 * the order in which the properties are written. NullResolution is the shared placeholder, named
 * NULL.
 */
using System;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model
{
	public class NullResolution : Resolution
	{
        /// <summary>
        /// The base constructor runs first, so only Name differs from a new Resolution.
        /// </summary>
        public NullResolution()
        {
            SetValue(NULL, "Name", Operation.DefaultValue, true);
        }
	}

	/// <summary>
	/// This class represents resolutions that both the CVM and CCG are aware of, either through the "default" resolutions in the module manual or custom resolutions
	/// created by the user. 
	/// </summary>
	
	public class Resolution : DaltalinBase, IXmlableOverride
	{
		public static readonly string NameFormat = "Resolutions.Resolution{0}";
		public static readonly Resolution NullResolution = new NullResolution();

		const string LogTag = "res";

		public Resolution()
		{
			// A new resolution starts as 16:9, progressive, with CEAID 0 and an empty name and
			// origin.
			SetValue(string.Empty, "Name", Operation.DefaultValue, true);
			SetValue("16:9", "AspectRatio", Operation.DefaultValue, true);
			SetValue(ScanType.p, "ScanType", Operation.DefaultValue, true);
			SetValue((byte)0, "CEAID", Operation.DefaultValue, true);
			SetValue(string.Empty, "Origin", Operation.DefaultValue, true);
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public override string Alias {
			get { return base.Alias; }
			set { base.Alias = value; }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		public override string FullName {
			// Resolution 7 is named "Resolutions.Resolution7". The setter ignores writes because
			// the name is derived from Number.
			get { return string.Format(NameFormat, Number); }
			set { }
		}

		[DeviceReadOnlyProperty]
		[SerializationOrder(1)]
		public int Number {
			get { return (int)GetValue("Number"); }
			set { SetValue(value, "Number"); }
		}
        
		[InternalOnlyProperty]
		[SerializationOrder(10)]
		public bool IsCustom {
			// Numbers 1000 and above count as custom, so 999 is false and 1000 is true.
			get { return Number >= 1000; }
		}

		[SerializationOrder(20)]
		public string Name {
			get { return (string)GetValue("Name"); }
			set { SetValue(value, "Name"); }
		}

		[InternalOnlyProperty]
		[SerializationOrder(30)]
		public string AspectRatio {
			get { return (string)GetValue("AspectRatio"); }
			set { SetValue(value, "AspectRatio"); }
		}

		[XmlIgnore]
		[SerializationOrder(30)]
		public string Aspect {
            // Aspect reads and writes the same stored value as AspectRatio.
            get { return AspectRatio; }
            set { AspectRatio = value; }
        }

		[DeviceReadOnlyProperty]
		[PropertyTypeConverter(typeof(YesNoToBooleanTypeConverter))]
		[SerializationOrder(40)]
		public bool CanFramelock {
			get { return (bool)GetValue("CanFramelock"); }
			set { SetValue(value, "CanFramelock"); }
		}

		[SerializationOrder(50)]
		public int PixelClock {
			get { return (int)GetValue("PixelClock"); }
			// All properties are raised because HFrequency and VFrequency depend on this value.
			set { SetValue(value, "PixelClock"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(60)]
		public ScanType ScanType {
			get { return (ScanType)GetValue("ScanType"); }
			set { SetValue(value, "ScanType"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(70)]
		public int HActive {
			get { return (int)GetValue("HActive"); }
			set { SetValue(value, "HActive"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(80)]
		public int HFrontPorch {
			get { return (int)GetValue("HFrontPorch"); }
			set { SetValue(value, "HFrontPorch"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(90)]
		public int HSyncPulse {
			get { return (int)GetValue("HSyncPulse"); }
			set { SetValue(value, "HSyncPulse"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(100)]
		public int HBackPorch {
			get { return (int)GetValue("HBackPorch"); }
			set { SetValue(value, "HBackPorch"); RaiseAllPropertiesChanged(); }
		}

		[InternalOnlyProperty]
		[SerializationOrder(110)]
		public int HTotal {
			// For example, 1920 + 88 + 44 + 148 gives a total of 2200.
			get { return HSyncPulse + HBackPorch + HActive + HFrontPorch; }
		}

		[XmlIgnore]
		[InternalOnlyProperty]
		[SerializationOrder(120)]
		public double HFrequency {
			get {
				// A zero total returns 0 rather than dividing by zero.
				if (HTotal == 0) { return 0; }
				// PixelClock / HTotal is integer division, so any fraction is dropped before
				// dividing by 1000. For example, 148500000 / 2200 = 67500, and dividing by 1000
				// gives 67.5.
				return Math.Round((PixelClock / HTotal) / 1000.0, 2);
			}
		}

		[SerializationOrder(130)]
		public int VActive {
			get { return (int)GetValue("VActive"); }
			set { SetValue(value, "VActive"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(140)]
		public int VFrontPorch {
			get { return (int)GetValue("VFrontPorch"); }
			set { SetValue(value, "VFrontPorch"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(150)]
		public int VSyncPulse {
			get { return (int)GetValue("VSyncPulse"); }
			set { SetValue(value, "VSyncPulse"); RaiseAllPropertiesChanged(); }
		}

		[SerializationOrder(160)]
		public int VBackPorch {
			get { return (int)GetValue("VBackPorch"); }
			set { SetValue(value, "VBackPorch"); RaiseAllPropertiesChanged(); }
		}

		[InternalOnlyProperty]
		[SerializationOrder(170)]
		public int VTotal {
			// For example, 1080 + 4 + 5 + 36 gives a total of 1125.
			get { return VSyncPulse + VBackPorch + VActive + VFrontPorch;  }
		}

		[InternalOnlyProperty]
		[SerializationOrder(180)]
		public double VFrequency {
			get {
				if (VTotal == 0) {
					return 0;
				}
				// This starts from the already rounded HFrequency. For example, 67.5 / 1125 * 1000
				// gives 60.
				var freq = (HFrequency / (double)VTotal) * 1000.0;
                // For interlaced scan the result is doubled before rounding, so 30 becomes 60.
                return Math.Round(ScanType == ScanType.i ? freq *= 2 : freq, 2);
            }
		}

		[SerializationOrder(190)]
		public SyncPolarity HSyncPolarity {
			get { return (SyncPolarity)GetValue("HSyncPolarity"); }
			set { SetValue(value, "HSyncPolarity"); }
		}

		[SerializationOrder(200)]
		public SyncPolarity VSyncPolarity {
			get { return (SyncPolarity)GetValue("VSyncPolarity"); }
			set { SetValue(value, "VSyncPolarity"); }
		}

		[SerializationOrder(210)]
		public byte CEAID {
			get { return (byte)GetValue("CEAID"); }
			set { SetValue(value, "CEAID"); }
		}

		[SerializationOrder(220)]
		public string Origin {
			get { return (string)GetValue("Origin"); }
			set { SetValue(value, "Origin"); }
		}

		public override string ToString()
		{
			// The display text is just the name, which is NULL for the placeholder.
			return Name;
		}
	}
}

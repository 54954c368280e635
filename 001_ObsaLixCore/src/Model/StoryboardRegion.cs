/*
 * Storyboard entry for one region, identified by a letter Number and named "Region" plus that
 * letter. It holds target status, size and centre values, which Apply copies onto the referenced
 * Region before accepting them there. On save the Region attribute is removed. On load it is
 * rebuilt from the FullName attribute, so the reference is recovered from the name.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class StoryboardRegion : DaltalinBase
    {
        public static readonly string NameFormat = "Region{0}";

        [SerializationOrder(0)]
        public override string FullName
        {
            // Derived from Number: Number "B" gives "RegionB".
            get { return string.Format(NameFormat, Number); }
            set
            {
                // The pattern is unanchored and captures one capital letter. "RegionC" and
                // "MyRegionC" both set "C", "RegionAB" sets "A", and "Region1" leaves Number
                // unchanged.
                Match parts = Regex.Match(value, string.Format("Region(?<NUMBER>[A-Z])"));
                if (parts.Success)
                    Number = parts.Groups["NUMBER"].Value;
            }
        }
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        [XmlIgnore]
        [InternalOnlyProperty]
        [DoNotResetProperty]
        public string Number
        {
            get { return (string)base.GetValue("Number"); }
            set
            {
                // FullName is announced as changed only when SetValue returns true, so bindings on
                // the derived name refresh together with Number.
                if (base.SetValue(value, "Number"))
                    base.RaisePropertyChanged("FullName");
            }
        }

        /// <summary>
        /// Reference to the live region, converted through ReferencedRegionTypeConverter.
        /// </summary>
        [PropertyTypeConverter(typeof(ReferencedRegionTypeConverter))]
        public Region Region
        {
            get { return (Region)base.GetValue("Region"); }
            set { base.SetValue(value, "Region"); }
        }

        public RegionStatus Status
        {
            get { return (RegionStatus)base.GetValue("Status"); }
            set { base.SetValue(value, "Status"); }
        }

        /// <summary>
        /// Width, Height and both centres are converted as percentages by PercentTypeConverter.
        /// </summary>
        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double Width
        {
            get { return (double)base.GetValue("Width"); }
            set { base.SetValue(value, "Width"); }
        }

        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double Height
        {
            get { return (double)base.GetValue("Height"); }
            set { base.SetValue(value, "Height"); }
        }

        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double OutXCentre
        {
            get { return (double)base.GetValue("OutXCentre"); }
            set { base.SetValue(value, "OutXCentre"); }
        }

        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double OutYCentre
        {
            get { return (double)base.GetValue("OutYCentre"); }
            set { base.SetValue(value, "OutYCentre"); }
        }

        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            base.OnSerialise(node, manager);
            // Assumes base serialisation wrote a Region attribute. Removing it leaves the name in
            // FullName as the only record of the reference.
            node.Attribute("Region").Remove();
        }

        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // Added before base deserialisation so Region is resolved from the saved FullName, or
            // from the current name when the node has none.
            node.Add(new XAttribute("Region", node.Attribute("FullName")?.Value ?? FullName));
            base.OnDeserialise(node, manager, parameters);
        }

        /// <summary>
        /// Saves the settings to a Region card.
        /// </summary>
        public void Apply()
        {
            // Region must be set. Each stored value is copied onto it, and AcceptChanges runs last
            // to commit the copied values together.
            Region.Status = Status;
            Region.Width = Width;
            Region.Height = Height;
            Region.OutXCentre = OutXCentre;
            Region.OutYCentre = OutYCentre;
            Region.BdrPixWidth = Region.BdrPixWidth;
            Region.AcceptChanges();
        }
    }
}

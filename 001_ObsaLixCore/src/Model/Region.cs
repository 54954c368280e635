/*
 * Models a lettered region with a transition, status, size, centre position and border, holding a
 * reference to the Window it shows. FullName and Number are two views of the same value: the name
 * is built from the letter, and setting the name parses the letter back out. Setting the border
 * width or colour also pushes the value onto the attached window. Border width additionally
 * resizes the window's canvas using the first video output's active resolution. Regions sort by
 * FullName.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class Region : DaltalinBase, IComparable<Region>
    {
        /// <summary>
        /// Format string shared by the getter and setter of FullName.
        /// </summary>
        public static readonly string NameFormat = "Region{0}";

        public Region()
        {
        }

        public override string FullName
        {
            // For example, Number "B" gives FullName "RegionB".
            get => string.Format(NameFormat, this.Number);
            set
            {
                // The pattern is not anchored and takes one uppercase letter: "RegionC" sets
                // Number to "C", "RegionCD" also yields "C", and "Region1" does not match, so
                // Number is left as it was.
                var num = Regex.Match(value, string.Format("Region(?<NUMBER>[A-Z])"));

                if (num.Success)
                {
                    this.Number = num.Groups["NUMBER"].Value;
                }
            }
        }

        [InternalOnlyProperty][XmlIgnore]
        public override string Alias { get => base.Alias; set => base.Alias = value; }

        [InternalOnlyProperty]
        [XmlIgnore]
        [DoNotResetProperty]
        public string Number
        {
            get => (string)this.GetValue(nameof(Number));
            set
            {
                // FullName change is raised only when SetValue reports that the stored value
                // actually changed.
                if (this.SetValue(value, nameof(Number)))
                    this.RaisePropertyChanged(nameof(FullName));
            }
        }

        public TransitionType TransitionType { get => (TransitionType)this.GetValue(nameof(TransitionType)); set => this.SetValue(value, nameof(TransitionType)); }
        public RegionStatus Status { get => (RegionStatus)this.GetValue(nameof(Status)); set => this.SetValue(value, nameof(Status)); }

        [PropertyTypeConverter(typeof(ReferencedWindowTypeConverter))]
        public Window VideoSource
        {
            get => (Window)this.GetValue(nameof(VideoSource)); set
            {
                this.SetValue(value, nameof(VideoSource));
                // Sets the back-reference on the window to this region each time the source is
                // assigned.
                value.Region = this; // Tell the window that this region owns it.
            }
        }

        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double Width { get => (double)this.GetValue(nameof(Width)); set => this.SetValue(value, nameof(Width)); }
        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double Height { get => (double)this.GetValue(nameof(Height)); set => this.SetValue(value, nameof(Height)); }
        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double OutXCentre { get => (double)this.GetValue(nameof(OutXCentre)); set => this.SetValue(value, nameof(OutXCentre)); }
        [PropertyTypeConverter(typeof(PercentTypeConverter))]
        public double OutYCentre { get => (double)this.GetValue(nameof(OutYCentre)); set => this.SetValue(value, nameof(OutYCentre)); }
        public int BdrPixWidth
        {
            get => (int)this.GetValue(nameof(BdrPixWidth)); set
            {
                this.SetValue(value, nameof(BdrPixWidth));
                if (this.VideoSource != null)
                {
                    // If BorderPixels is set then window is too...
                    this.VideoSource.BdrPixWidth = value;

                    // Only the first output from AllVideoOutputs is used for the active size; with
                    // no outputs, the canvas size is left untouched.
                    var output = this.VideoSource.Configuration.AllVideoOutputs.FirstOrDefault();
                    if (output != null)
                    {
                        var HActive = output.Resolution.HActive;
                        var VActive = output.Resolution.VActive;

                        // Width and Height are used as fractions of the output; e.g. HActive 1920,
                        // Width 0.5 and a border of 4 give 1920*0.5 - 8 = 952, and the cast
                        // truncates any fraction.
                        this.VideoSource.CanWidth = (int)(HActive * this.Width - value * 2);
                        this.VideoSource.CanHeight = (int)(VActive * this.Height - value * 2);
                    }
                }
            }
        }
        [PropertyTypeConverter(typeof(PortableColorStringTypeConverter))]
        public PortableColor BdrRGB
        {
            get => (PortableColor)this.GetValue(nameof(BdrRGB)); set
            {
                // The colour is stored on the region first and then copied to the window, if one
                // is attached.
                this.SetValue(value, nameof(BdrRGB));
                if (this.VideoSource != null)
                {
                    this.VideoSource.BdrRGB = value;
                }
            }
        }

        /// <summary>
        /// A null other sorts first (this returns 1); otherwise it is a string comparison of names
        /// such as "RegionA" and "RegionB".
        /// </summary>
        public int CompareTo(Region other)
        {
            if (other == null)
            {
                return 1;
            }

            return this.FullName.CompareTo(other.FullName);
        }

        /// <summary>
        /// Adds nothing beyond the base deserialisation step.
        /// </summary>
        public override void OnDeserialised(XElement node, ISerializeManager manager, params object[] parameters)
        {
            base.OnDeserialised(node, manager, parameters);
        }
    }
}

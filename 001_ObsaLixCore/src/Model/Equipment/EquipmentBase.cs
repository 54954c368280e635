/*
 * Models display and source equipment with change-notifying setters, XML loading, copying and
 * aspect-ratio matching. EquipmentBase ties the Resolution text to the physical pixel sizes:
 * assigning it looks the name up among the configured resolutions and reparses width and height
 * from the text, while reading it falls back to a string built from those sizes. The subclasses
 * extend ShallowCopyFrom by copying their own fields before the base ones, and extend Deserialise
 * by reading the base elements first, so a missing base element stops their own fields from
 * loading.
 */
using ObsaLix.Core.MVVM;
using System;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Services;
using ObsaLix.Core.Devices;
using MvvmCross.Platform;
using System.Linq;

namespace ObsaLix.Core.Model.Equipment
{
    public class EquipmentBase : MvxModel
    {
        /// <summary>
        /// The getter always reports this fixed version, 2.0, whatever text was assigned.
        /// </summary>
        readonly Version _fileFormatVersion = new Version(2, 0);

        Version _tempVersion;      

        [XmlAttribute("FileFormatVersion")]
        public string FileFormatVersion
        {
            get { return _fileFormatVersion.ToString(); }
            // new Version(string) throws on null or on text without at least major and minor
            // parts, such as "2".
            set { _tempVersion = new Version(value); }
        }
       
        string _deviceName = "";
        public string DeviceName
        {
            get { return _deviceName; }
            set { Set(ref _deviceName, value); }
        }

        InventoryItemType _inventoryType;
        public InventoryItemType InventoryType
        {
            get { return _inventoryType; }
            set { Set(ref _inventoryType, value); }
        }

        int _height;
        public int Height
        {
            get 
            {
                // Reading Height clears its error once the value is positive; a negative value
                // leaves the error state as it was.
                if (_height > 0)
                {
                    RemoveError("Height");
                }
                return _height; 
            }
            set
            {
                // Only exactly zero is flagged, and the value is stored either way.
                if (value == 0)
                {
                    AddError("Cannot be zero", "Height");   
                }

                Set(ref _height, value);
            }
        }

        int _width;
        public int Width
        {
            get 
            {
                // Same rule as Height: positive clears the error, zero flags it, negative changes
                // nothing.
                if (_width > 0)
                {
                    RemoveError("Width");
                }
                return _width; 
            }
            set
            {
                if (value == 0)
                {
                    AddError("Cannot be zero", "Width");
                }

                Set(ref _width, value);
            }
        }

        /// <summary>
        /// Matched entry from the configured resolutions, or null when no name matches or no
        /// configuration is loaded.
        /// </summary>
        Resolution _resolution;

        [XmlIgnore]
        public Resolution SelectedResolution
        {
            get { return _resolution; }
            set
            {
                // Goes through the Resolution setter by name, so the pixel sizes are reparsed from
                // the name; a null value throws here.
                Resolution = value.Name;
            }
        }

        public string Resolution
        { 
            get 
            {
                // Without a matched entry the text is rebuilt from the pixel sizes with a fixed 60
                // suffix, e.g. 1920 and 1080 give "1920x1080p60".
                if (_resolution == null)
                {
                    return PhysicalPixelWidth + "x" + PhysicalPixelHeight + "p" + "60"; 
                }
                return _resolution.ToString(); 
            }
            set 
            {
                string res = "";
                Set(ref res, value);
                // The name comparison is exact and case-sensitive.
                _resolution = Mvx.Resolve<IConfigurationService>().Configuration?.Resources.Resolutions.ToList().FirstOrDefault(r => r.Name == res);

                // The pixel sizes always come from the text itself, even when a configured entry
                // matched, e.g. "1280x720p50" gives 1280 and 720.
                string w, h;
                ExtractWidthAndHeightFromResolution(value, out w, out h);
                PhysicalPixelWidth = Int32.Parse(w);
                PhysicalPixelHeight = Int32.Parse(h);
            }
        }

        int _physicalPixelWidth;
        public int PhysicalPixelWidth
        {
            get { return _physicalPixelWidth; }
            set { Set(ref _physicalPixelWidth, value); }
        }

        int _physicalPixelHeight;
        public int PhysicalPixelHeight
        {
            get { return _physicalPixelHeight; }
            set { Set(ref _physicalPixelHeight, value); }
        }

        public bool IsInventoryItemTypeDefault => InventoryType == InventoryItemType.Default ? true : false;

        [XmlIgnore]
        public string PreviousEquipmentName { get; set; }

        [XmlIgnore]
        public bool IsNewEquipment { get; set; }

        /// <summary>
        /// Reads the leading run of digits as width, skips the one character that ends it, and
        /// reads the next run of digits as height; a missing run becomes "0". E.g. "1920x1080p60"
        /// gives "1920" and "1080", "abc" gives "0" and "0", and "1920 x 1080" gives "1920" and "0"
        /// because the height scan stops at once on 'x'. Null or empty input gives empty strings
        /// instead of "0".
        /// </summary>
        protected void ExtractWidthAndHeightFromResolution(string resolution, out string width, out string height)
        {
            if (string.IsNullOrEmpty(resolution))
            {
                width = string.Empty;
                height = string.Empty;
                return;
            }

            StringBuilder widthString = new StringBuilder();
            StringBuilder heightString = new StringBuilder();
            int index = 0;
            char widthChar;
            while (index < resolution.Length)
            {
                // index moves on before the digit test, so the separator that ends the width run
                // is consumed and the height scan starts after it.
                widthChar = resolution[index++];
                if (!Char.IsDigit(widthChar))
                {
                    break;
                }

                widthString.Append(widthChar);
            }

            if (widthString.Length == 0)
            {
                widthString.Append('0');
            }

            while (index < resolution.Length)
            {
                var ch = resolution[index++];
                if (!Char.IsDigit(ch))
                {
                    break;
                }

                heightString.Append(ch);
            }

            if (heightString.Length == 0)
            {
                heightString.Append('0');
            }

            width = widthString.ToString();
            height = heightString.ToString();
        }

        /// <summary>
        /// Compute aspect ratio based on closest match (not necessarily an exact match)
        /// </summary>
        private AspectRatioType ComputeAspectRatio(double width, double height)
        {
            // Each delta is the relative distance of width/height from one target ratio, e.g.
            // 1920x1080 gives 0 for 16:9 and about 0.333 for 4:3, since 1920*3/(1080*4) = 1.333.
            var delta4_3 = System.Math.Abs((width * 3) / (height * 4) - 1);
            var delta16_9 = System.Math.Abs((width * 9) / (height * 16) - 1);
            var delta5_4 = System.Math.Abs((width * 4) / (height * 5) - 1);
            var delta16_10 = System.Math.Abs((width * 10) / (height * 16) - 1);
            var delta15_9 = System.Math.Abs((width * 9) / (height * 15) - 1);
            var value = System.Math.Min(delta4_3, System.Math.Min(delta16_9, System.Math.Min(delta5_4, System.Math.Min(delta16_10, delta15_9))));
            // Ties go to the first ratio checked, in this order starting with 4:3.
            if (value == delta4_3)
            {
                return AspectRatioType.Aspect_4_3;
            }
            else if (value == delta16_9)
            {
                return AspectRatioType.Aspect_16_9;
            }
            else if (value == delta5_4)
            {
                return AspectRatioType.Aspect_5_4;
            }
            else if (value == delta16_10)
            {
                return AspectRatioType.Aspect_16_10;
            }
            else if (value == delta15_9)
            {
                return AspectRatioType.Aspect_15_9;
            }
            else
            {
                return AspectRatioType.Aspect_Other;
            }
        }

        public AspectRatioType GetAspectRatio(int width, int height, AspectRatioType defaultValue = AspectRatioType.Aspect_4_3)
        {
            // The ratio comes from the physical pixel sizes; a zero in either returns defaultValue
            // and keeps ComputeAspectRatio from dividing by zero.
            if (PhysicalPixelWidth == 0 || PhysicalPixelHeight == 0)
            {
                return defaultValue;
            }

            var physicalWidth = Convert.ToDouble(PhysicalPixelWidth);
            var physicalHeight = Convert.ToDouble(PhysicalPixelHeight);
            return ComputeAspectRatio(physicalWidth, physicalHeight);
        }

        public EquipmentBase Clone()
        {
            // MemberwiseClone copies field by field, so reference-typed fields such as the matched
            // resolution entry are shared with the original.
            return (EquipmentBase)this.MemberwiseClone();
        }

        public virtual void ShallowCopyFrom(EquipmentBase copyItem)
        {
            // Copies through the property setters, so zero sizes are flagged just as in Height and
            // Width.
            DeviceName = copyItem.DeviceName;
            InventoryType = copyItem.InventoryType;
            Height = copyItem.Height;
            Width = copyItem.Width;
            // Resolution is assigned before the pixel sizes, so the copied sizes overwrite the
            // ones parsed from the resolution text and win.
            Resolution = copyItem.Resolution;
            PhysicalPixelWidth = copyItem.PhysicalPixelWidth;
            PhysicalPixelHeight = copyItem.PhysicalPixelHeight;
        }

        public override string ToString()
        {
            return DeviceName;
        }

        /// <summary>
        /// Required elements throw when missing, through a null dereference, a parse failure or an
        /// unknown enum name. Only the pixel sizes are optional and default to the sizes parsed from
        /// the resolution. Resolution is set
        /// before them so that stored pixel sizes take priority over the parsed ones.
        /// </summary>
        public virtual void Deserialise(XElement node)
        {
            DeviceName = node.Element("DeviceName").Value;
            InventoryType = (InventoryItemType)Enum.Parse(typeof(InventoryItemType), node.Element("InventoryType").Value);
            Height = Int32.Parse(node.Element("Height").Value);
            Width = Int32.Parse(node.Element("Width").Value);
            Resolution = node.Element("Resolution").Value;
            PhysicalPixelWidth = Int32.Parse(node.TryGetElementValue("PhysicalPixelWidth", PhysicalPixelWidth.ToString()));
            PhysicalPixelHeight = Int32.Parse(node.TryGetElementValue("PhysicalPixelHeight", PhysicalPixelHeight.ToString()));
        }
    }

    public class EquipmentDisplay : EquipmentBase
    {
        public EquipmentDisplay()
        {
            InventoryType = InventoryItemType.Custom;
        }

        DisplayType _typeOfDisplay;
        public DisplayType TypeOfDisplay
        {
            get { return _typeOfDisplay; }
            set { Set(ref _typeOfDisplay, value); }
        }

        AnalogType _analogType;
        public AnalogType AnalogType
        {
            get { return _analogType; }
            set { Set(ref _analogType, value); }
        }

        /// <summary>
        /// Bezel sizes start at 10000 until copied or loaded.
        /// </summary>
        int _bezelTop = 10000;
        public int BezelTop
        {
            get { return _bezelTop; }
            set { Set(ref _bezelTop, value); }
        }

        int _bezelRight = 10000;
        public int BezelRight
        {
            get { return _bezelRight; }
            set { Set(ref _bezelRight, value); }
        }

        int _bezelBottom = 10000;
        public int BezelBottom
        {
            get { return _bezelBottom; }
            set { Set(ref _bezelBottom, value); }
        }

        int _bezelLeft = 10000;
        public int BezelLeft
        {
            get { return _bezelLeft; }
            set { Set(ref _bezelLeft, value); }
        }

        public override void ShallowCopyFrom(EquipmentBase copyItem)
        {
            // Any other equipment type is ignored entirely, base fields included, because the base
            // copy only runs after this check.
            if (!(copyItem is EquipmentDisplay)) return;
            TypeOfDisplay = (copyItem as EquipmentDisplay).TypeOfDisplay;
            BezelTop = (copyItem as EquipmentDisplay).BezelTop;
            BezelRight = (copyItem as EquipmentDisplay).BezelRight;
            BezelBottom = (copyItem as EquipmentDisplay).BezelBottom;
            BezelLeft = (copyItem as EquipmentDisplay).BezelLeft;
            AnalogType = (copyItem as EquipmentDisplay).AnalogType;

            base.ShallowCopyFrom(copyItem);
        }

        public override void Deserialise(XElement node)
        {
            // Base elements are read first; a missing required element there or below throws
            // before the later fields are set.
            base.Deserialise(node);
            TypeOfDisplay = (DisplayType)Enum.Parse(typeof(DisplayType), node.Element("TypeOfDisplay").Value);
            BezelTop = Int32.Parse(node.Element("BezelTop").Value);
            BezelRight = Int32.Parse(node.Element("BezelRight").Value);
            BezelBottom = Int32.Parse(node.Element("BezelBottom").Value);
            BezelLeft = Int32.Parse(node.Element("BezelLeft").Value);
            // The AnalogType element is looked up with YUV as the fallback; a null or empty result
            // selects RGBHV, and anything else must be an AnalogType name or Enum.Parse throws.
            if (!string.IsNullOrEmpty(node.TryGetElementValue("AnalogType", AnalogType.YUV.ToString())))
            {
                AnalogType = (AnalogType)Enum.Parse(typeof(AnalogType), node.TryGetElementValue("AnalogType", AnalogType.YUV.ToString()));
            }
            else
            {
                AnalogType = AnalogType.RGBHV;
            }
        }
    }

    public class EquipmentSource : EquipmentBase
    {
        public EquipmentSource() { }

        PreviewVideoType _previewVideoType;
        public PreviewVideoType PreviewVideoType
        {
            get { return _previewVideoType; }
            set
            {
                // Raises the change only when the value differs.
                if (_previewVideoType != value)
                {
                    _previewVideoType = value;
                    RaisePropertyChanged("PreviewVideoType");
                }
            }
        }

        public override void ShallowCopyFrom(EquipmentBase copyItem)
        {
            // Any other equipment type is ignored, so neither PreviewVideoType nor the base fields
            // are copied.
            if (!(copyItem is EquipmentSource)) return;
            PreviewVideoType = (copyItem as EquipmentSource).PreviewVideoType;

            base.ShallowCopyFrom(copyItem);
        }

        public override void Deserialise(XElement node)
        {
            base.Deserialise(node);
            // PreviewVideoType is required; a missing element or unknown name throws after the
            // base fields are already set.
            PreviewVideoType = (PreviewVideoType)Enum.Parse(typeof(PreviewVideoType), node.Element("PreviewVideoType").Value);
        }
    }
}

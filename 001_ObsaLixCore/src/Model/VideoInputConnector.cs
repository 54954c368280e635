/*
 * Models a video input connector whose settings are kept in a value store inherited from
 * InputConnector, keyed by each property's name. Every property reads and writes its own entry
 * through GetValue and SetValue. Properties marked DeviceReadOnlyProperty write through
 * SetValueNoTrackUndo instead. The constructor seeds the starting values with
 * Operation.DefaultValue. GetUpdatePollingProperties adds this connector's status and resolution
 * entries to the base polling list. The audio level, mute and enable settings are stored the same
 * way and implement IAudioInputConnector.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public abstract class VideoInputConnector : InputConnector, IAudioInputConnector
    {
        public VideoInputConnector()
        {
            // Each key string must match the one used by the matching property, because getters
            // cast the stored object straight to the property type. Brightness, the four crops,
            // EDID_Filename, Measured_Resolution, AudioLevel and AudioMute get no default here.
            SetValue(Core.Model.Resolution.NullResolution, "Set_Resolution", Operation.DefaultValue, true);
            SetValue(100, "Contrast", Operation.DefaultValue, true);
            SetValue(Core.Model.HDCP_Enabled.Supported, "HDCP_Enabled", Operation.DefaultValue, true);
            SetValue(Core.Model.HDCP_Required.Off, "HDCP_Required", Operation.DefaultValue, true);
            SetValue(Core.Model.HDMI.Not_Found, "HDMI", Operation.DefaultValue, true);
            SetValue(Core.Model.ColourScale.Auto, "ColourScale", Operation.DefaultValue, true);
            SetValue(Core.Model.OnSrcLossColour.Blue, "OnSrcLossColour", Operation.DefaultValue, true);
            // TPG and Equipment are free strings rather than enums, so their defaults are plain
            // text.
            SetValue("Off", "TPG", Operation.DefaultValue, true);
            SetValue(0, "PreviewVideoType", Operation.DefaultValue, true);
            SetValue("Off", "Equipment", Operation.DefaultValue, true);
            SetValue("No", "CanFramelockTo", Operation.DefaultValue, true);
            SetValue(Core.Model.Dither.Off, "Dither", Operation.DefaultValue, true);
            SetValue(Core.Model.AudioEnable.On, "AudioEnable", Operation.DefaultValue, true);
        }

        public override IEnumerable<UpdatePropertyItem> GetUpdatePollingProperties()
        {
            // Base items are yielded first, then this class's four, so subclasses overriding this
            // should chain the same way to keep the whole list.
            foreach (var item in base.GetUpdatePollingProperties())
            {
                yield return item;
            }

            // Set_Resolution and CanFramelockTo are both seeded and polled, so the constructor
            // defaults act only until the first poll replaces them.
            yield return new UpdatePropertyItem(this, "Status");
            yield return new UpdatePropertyItem(this, "Measured_Resolution");
            yield return new UpdatePropertyItem(this, "CanFramelockTo");
            yield return new UpdatePropertyItem(this, "Set_Resolution");
        }

        /// <summary>
        /// The resolution is a Resolution object rather than text, so
        /// ReferencedResolutionTypeConverter handles its conversion; Measured_Resolution below is
        /// kept as a plain string.
        /// </summary>
        [PropertyTypeConverter(typeof(ReferencedResolutionTypeConverter))]
        [DeviceReadOnlyProperty]
        public Resolution Set_Resolution
        {
            get { return (Resolution)GetValue("Set_Resolution"); }
            // Unlike user-editable settings, device-read-only values go through
            // SetValueNoTrackUndo.
            set { SetValueNoTrackUndo(value, "Set_Resolution"); }
        }

        [DeviceReadOnlyProperty]
        public string Measured_Resolution
        {
            get { return (string)GetValue("Measured_Resolution"); }
            set { SetValueNoTrackUndo(value, "Measured_Resolution"); }
        }

        [DeviceReadOnlyProperty]
        public string EDID_Filename
        {
            get { return (string)GetValue("EDID_Filename"); }
            // EDID_Filename is marked device-read-only yet writes through SetValue, unlike the
            // other read-only properties here.
            set { SetValue(value, "EDID_Filename"); }
        }

        public int Brightness
        {
            get { return (int)GetValue("Brightness"); }
            set { SetValue(value, "Brightness"); }
        }

        public int Contrast
        {
            get { return (int)GetValue("Contrast"); }
            set { SetValue(value, "Contrast"); }
        }

        public HDCP_Enabled HDCP_Enabled
        {
            get { return (HDCP_Enabled)GetValue("HDCP_Enabled"); }
            set { SetValue(value, "HDCP_Enabled"); }
        }

        [DeviceReadOnlyProperty]
        public HDCP_Required HDCP_Required
        {
            get { return (HDCP_Required)GetValue("HDCP_Required"); }
            set { SetValueNoTrackUndo(value, "HDCP_Required"); }
        }

        [DeviceReadOnlyProperty]
        public HDMI HDMI
        {
            get { return (HDMI)GetValue("HDMI"); }
            set { SetValueNoTrackUndo(value, "HDMI"); }
        }

        public ColourScale ColourScale
        {
            get { return (ColourScale)GetValue("ColourScale"); }
            set { SetValue(value, "ColourScale"); }
        }

        public int LeftCrop
        {
            get { return (int)GetValue("LeftCrop"); }
            set { SetValue(value, "LeftCrop"); }
        }

        public int RightCrop
        {
            get { return (int)GetValue("RightCrop"); }
            set { SetValue(value, "RightCrop"); }
        }

        public int TopCrop
        {
            get { return (int)GetValue("TopCrop"); }
            set { SetValue(value, "TopCrop"); }
        }

        public int BottomCrop
        {
            get { return (int)GetValue("BottomCrop"); }
            set { SetValue(value, "BottomCrop"); }
        }

        public OnSrcLossColour OnSrcLossColour
        {
            get { return (OnSrcLossColour)GetValue("OnSrcLossColour"); }
            set { SetValue(value, "OnSrcLossColour"); }
        }

        public string TPG
        {
            get { return (string)GetValue("TPG"); }
            set { SetValue(value, "TPG"); }
        }

        public int PreviewVideoType
        {
            get { return (int)GetValue("PreviewVideoType"); }
            set { SetValue(value, "PreviewVideoType"); }
        }

        public Dither Dither
        {
            get { return (Dither)GetValue("Dither"); }
            set { SetValue(value, "Dither"); }
        }

        /// <summary>
        /// Excluded from XML serialization, so after loading it holds the constructor default "No"
        /// until polled.
        /// </summary>
        [XmlIgnore]
        [DeviceReadOnlyProperty]
        public string CanFramelockTo
        {
            get { return (string)GetValue("CanFramelockTo"); }
            set { SetValueNoTrackUndo(value, "CanFramelockTo"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public virtual bool CanLockTo { get { return Number <= 2; } }

        [InternalOnlyProperty]
        [XmlIgnore]
        public int DesiredWindowQuality { get; set; } = 1024;

        [InternalOnlyProperty]
        [XmlIgnore]
        public int BestWindowQuality { get; set; } = 2048;

        [InternalOnlyProperty]
        [XmlIgnore]
        public virtual string DefaultEquipmentName { get; } = "Default 16:9 Source";

        /// <summary>
        /// DoNotResetProperty marks Equipment to be left alone when other properties are reset.
        /// </summary>
        [DoNotResetProperty]
        public string Equipment
        {
            get { return (string)GetValue("Equipment"); }
            // Double quotes are stripped before storing, e.g. Cam "A" is stored as Cam A. A null
            // value throws on Replace before anything is stored.
            set { SetValue(value.Replace("\"", ""), "Equipment"); }
        }

        public Core.Model.AudioEnable AudioEnable
        {
            // AudioEnable starts On from the constructor, while AudioLevel and AudioMute have no
            // default in this class.
            get { return (Core.Model.AudioEnable)GetValue("AudioEnable"); }
            set { SetValue(value, "AudioEnable"); }
        }

        public int AudioLevel
        {
            get { return (int)GetValue("AudioLevel"); }
            set { SetValue(value, "AudioLevel"); }
        }

        public Core.Model.AudioMute AudioMute
        {
            get { return (Core.Model.AudioMute)GetValue("AudioMute"); }
            set { SetValue(value, "AudioMute"); }
        }
    }
}

/*
 * Holds unit-wide settings and device limits in the inherited keyed value store, with defaults
 * seeded in the constructor. Most properties read from that store and write through setters that
 * skip undo tracking. The capability flags and the input, output and window limits are read from
 * the configuration variant instead, fall back to 0 or false when there is no configuration, and
 * discard assigned values. Setting the model number can switch that variant, and DeepCopy clones
 * the object by XML serialisation.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    public class SystemSettings : DaltalinBase
    {
        public SystemSettings()
        {
            FullName = "System";
            SetValue(string.Empty, "Unit_Description", Operation.DefaultValue, false);
            SetValue(NULL, "Model_Name", Operation.DefaultValue, false);
            SetValue(NULL, "Model_Number", Operation.DefaultValue, false);
            SetValue("0000000000000", "Serial_Number", Operation.DefaultValue, false);
            SetValue("0000000000000", "Backplane_Number", Operation.DefaultValue, false);
            SetValue(NULL, "Software_Name", Operation.DefaultValue, false);
            SetValue(NULL, "Software_Version", Operation.DefaultValue, false);
            SetValue(NULL, "Software_Date", Operation.DefaultValue, false);
            SetValue(new Version(0, 0), "API_Version", Operation.DefaultValue, false);
            // Limits start at fixed numbers that their setters can later replace, for example 50
            // storyboards and 294 keyframes per storyboard.
            SetValue(50, "MaxStoryboards", Operation.DefaultValue, false);
            SetValue(294, "MaxKeyframesPerStoryboard", Operation.DefaultValue, false);
            SetValue(16, "MaxKeyframesPerProperty", Operation.DefaultValue, false);
            SetValue(PresetEasing.On, "Preset_Easing", Operation.DefaultValue, false);
            SetValue(20, "MaxIPStreams", Operation.DefaultValue, false);
            SetValue(20, "MaxPlaylists", Operation.DefaultValue, false);
            SetValue(StandbyMode.Off, "StandbyMode", Operation.DefaultValue, false);
        }

        /// <summary>
        /// Round-trips this object through XmlSerializer in memory, so the copy is built by the
        /// parameterless constructor and only serialised members carry over; XmlIgnore members such
        /// as StandbyMode, Alias and FullName keep the copy's constructor values.
        /// </summary>
        public SystemSettings DeepCopy()
        {
            var xmlser = new XmlSerializer(typeof(SystemSettings));
            SystemSettings o2 = null;
            using (var ms = new MemoryStream())
            {
                xmlser.Serialize(ms, this);
                // Rewinds the stream so deserialisation starts at the beginning of what was just
                // written.
                ms.Position = 0;
                o2 = (SystemSettings)xmlser.Deserialize(ms);
            }

            // API_Version is reassigned from its string form after the round trip, so the copy
            // ends up with this object's version; for example 2.1 becomes a new Version 2.1.
            o2.API_Version = new Version(API_Version.ToString());

            return o2;
        }

        #region Settings

        [XmlIgnore]
        public StandbyMode StandbyMode
        {
            get { return (StandbyMode)GetValue("StandbyMode"); }
            set { SetValueNoTrackUndo(value, "StandbyMode"); }
        }

        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias
        {
            get { return base.Alias; }
            set { base.Alias = value; }
        }

        /// <summary>
        /// FullName and Alias pass through to the base but are marked XmlIgnore, so a deserialised
        /// copy carries the constructor's "System" name.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string FullName
        {
            get { return base.FullName; }
            set { base.FullName = value; }
        }

        public string Unit_Description
        {
            get { return (string)GetValue("Unit_Description"); }
            // Double quotes are stripped before storing, so a"b" is stored as ab; a null value
            // throws from Replace before anything is stored.
            set { SetValueNoTrackUndo(value.Replace("\"", ""), "Unit_Description"); }
        }

        public PresetEasing Preset_Easing
        {
            get { return (PresetEasing)GetValue("Preset_Easing"); }
            set { SetValueNoTrackUndo(value, "Preset_Easing"); }
        }

        [DeviceReadOnlyProperty]
        public string Model_Name
        {
            get { return (string)GetValue("Model_Name"); }
            set { SetValueNoTrackUndo(value, "Model_Name"); }
        }

        [DeviceReadOnlyProperty]
        public string Model_Number
        {
            get { return (string)GetValue("Model_Number"); }
            // The configuration variant changes only when SetValueNoTrackUndo returns true, and
            // not at all when Configuration is null.
            set { if (SetValueNoTrackUndo(value, "Model_Number")) { Configuration?.ChangeVariant(value); } }
        }

        [DeviceReadOnlyProperty]
        public string Serial_Number
        {
            get { return (string)GetValue("Serial_Number"); }
            set { SetValueNoTrackUndo(value, "Serial_Number"); }
        }

        [DeviceReadOnlyProperty]
        public string Backplane_Number
        {
            get { return (string)GetValue("Backplane_Number"); }
            set { SetValueNoTrackUndo(value, "Backplane_Number"); }
        }

        [DeviceReadOnlyProperty]
        public string Software_Name
        {
            get { return (string)GetValue("Software_Name"); }
            set { SetValueNoTrackUndo(value, "Software_Name"); }
        }

        [DeviceReadOnlyProperty]
        public string Software_Version
        {
            get { return (string)GetValue("Software_Version"); }
            set { SetValueNoTrackUndo(value, "Software_Version"); }
        }

        [DeviceReadOnlyProperty]
        public string Software_Date
        {
            get { return (string)GetValue("Software_Date"); }
            set { SetValueNoTrackUndo(value, "Software_Date"); }
        }

        [DeviceReadOnlyProperty]
        public Version API_Version
        {
            get { return (Version)GetValue("API_Version"); }
            set { SetValueNoTrackUndo(value, "API_Version"); }

        }

        [DeviceReadOnlyProperty]
        public int MaxInputs
        {
            // Read from the current configuration variant rather than the store; with no
            // configuration the result is 0, and the empty setter discards any assigned value,
            // including one read back by XmlSerializer.
            get { return Configuration?.Variant.MaxInputs ?? 0; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public int MaxOutputs
        {
            get { return Configuration?.Variant.MaxOutputs ?? 0; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public int MaxWindows
        {
            get { return Configuration?.Variant.MaxWindows ?? 0; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public int MaxWindowsOnCanvas
        {
            get { return Configuration?.Variant.MaxWindowsOnCanvas ?? 0; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsAudioBar
        {
            // The feature flags below follow the same pattern: they are read from the variant, are
            // false without a configuration, and ignore assignments.
            get { return Configuration?.Variant.SupportsAudioBar ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsAudioTab
        {
            get { return Configuration?.Variant.SupportsAudioTab ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsAudioWindowOutputHintName
        {
            get { return Configuration?.Variant.SupportsAudioWindowOutputHintName ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsAudioFollowingWindowHint
        {
            get { return Configuration?.Variant.SupportsAudioFollowingWindowHint ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsAudio
        {
            get { return Configuration?.Variant.SupportsAudio ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool HasFrontPanel
        {
            get { return Configuration?.Variant.HasFrontPanel ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsFrontPanelButtonMapping
        {
            get { return Configuration?.Variant.SupportsFrontPanelButtonMapping ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsFrontPanelBrightness
        {
            get { return Configuration?.Variant.SupportsFrontPanelBrightness ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public bool SupportsStandby
        {
            get { return Configuration?.Variant.SupportsStandby ?? false; }
            set { }
        }

        [DeviceReadOnlyProperty]
        public int MaxCanvases
        {
            // Unlike the variant-derived limits above, this limit lives in the value store and can
            // be written.
            get { return (int)GetValue("MaxCanvases"); }
            set { SetValueNoTrackUndo(value, "MaxCanvases"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxLayouts
        {
            get { return (int)GetValue("MaxLayouts"); }
            set { SetValueNoTrackUndo(value, "MaxLayouts"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxStoryboards
        {
            get { return (int)GetValue("MaxStoryboards"); }
            set { SetValueNoTrackUndo(value, "MaxStoryboards"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxKeyframesPerStoryboard
        {
            get { return (int)GetValue("MaxKeyframesPerStoryboard"); }
            set { SetValueNoTrackUndo(value, "MaxKeyframesPerStoryboard"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxKeyframesPerProperty
        {
            get { return (int)GetValue("MaxKeyframesPerProperty"); }
            set { SetValueNoTrackUndo(value, "MaxKeyframesPerProperty"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxIPStreams
        {
            get { return (int)GetValue("MaxIPStreams"); }
            set { SetValueNoTrackUndo(value, "MaxIPStreams"); }
        }

        [DeviceReadOnlyProperty]
        public int MaxPlaylists
        {
            get { return (int)GetValue("MaxPlaylists"); }
            set { SetValueNoTrackUndo(value, "MaxPlaylists"); }
        }

        #endregion

        /// <summary>
        /// Returns a fixed label rather than FullName or any stored value.
        /// </summary>
        public override string ToString()
        {
            return "SystemSettings";
        }
    }
}

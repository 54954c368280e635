/*
 * Models a network video encoder as a property bag, in which most settings and status values are
 * read with GetValue and written with SetValueNoTrackUndo under the property's own name as the
 * key. Properties tagged with Encoder100InfoPropertyAttribute are live status readings, and
 * HasSettingsChanged leaves them out when it looks for edited settings. DeepCopy clones the object
 * through an XML round trip. AcceptUpdateFromDevice accepts one property's device-supplied value
 * and then raises a notification on UpdatedFromDevice. Encoder100Result reports an outcome that
 * counts as failed until Value is set to Success.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Providers;
using System.Reflection;
using System.Dynamic;

namespace ObsaLix.Core.Model
{
    public class Encoder100Result
    {
        public bool IsSuccess { get { return Value == ResultValue.Success; } }

        public string Details { get; set; }

        /// <summary>
        /// Defaults to Failed, so IsSuccess stays false until a caller assigns Success.
        /// </summary>
        public ResultValue Value { get; set; } = ResultValue.Failed;
    }

    /// <summary>
    /// Marks status properties that HasSettingsChanged skips. Any property without this attribute
    /// counts as a user setting.
    /// </summary>
    [AttributeUsage(System.AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
    public class Encoder100InfoPropertyAttribute : Attribute
    {
    }
    public class Encoder100 : DaltalinBase
    {
        public void Clear()
        {
        }

        /// <summary>
        /// Walks every runtime property, inherited ones included, and returns true at the first
        /// untagged property for which HasChanged is true. If none qualifies, the initial false is
        /// returned. Untagged properties such as Name, TargetBitrate and the IP fields are all
        /// checked.
        /// </summary>
        public bool HasSettingsChanged()
        {
            var changed = false;
            foreach (var property in GetType().GetRuntimeProperties())
            {
                // A property counts as transient when at least one Encoder100InfoPropertyAttribute
                // is found on it.
                bool isTransientProperty = property.GetCustomAttributes<Encoder100InfoPropertyAttribute>().Count() > 0;

                if (!isTransientProperty)
                    if (HasChanged(property.Name))
                        return true;
            }
            return changed;
        }

        /// <summary>
        /// Its value is not assigned in this class, but AcceptUpdateFromDevice raises a change
        /// notification under this name.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public bool UpdatedFromDevice { get; private set; }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        /// <summary>
        /// Only the getter is overridden, and it reports Name rather than the base value.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return Name; } }

        /// <summary>
        /// The info properties below are readings taken from the encoder, so they are excluded from
        /// the settings change check.
        /// </summary>
        [Encoder100InfoProperty]
        public bool IsAccessible
        {
            // Unboxing requires the stored object to be exactly a boxed bool, and the same holds
            // for every value-type getter here.
            get { return (bool)GetValue("IsAccessible"); }
            set { SetValueNoTrackUndo(value, "IsAccessible"); }
        }

        [Encoder100InfoProperty]
        public bool HdmiInVideoPresent
        {
            get { return (bool)GetValue("HdmiInVideoPresent"); }
            set { SetValueNoTrackUndo(value, "HdmiInVideoPresent"); }
        }

        public string Name
        {
            get { return (string)GetValue("Name"); }
            set { SetValueNoTrackUndo( value, "Name"); }
        }

        [Encoder100InfoProperty]
        public string URL
        {
            get { return (string)GetValue("URL"); }
            set { SetValueNoTrackUndo( value, "URL"); }
        }

        [Encoder100InfoProperty]
        public PortableSize InputFrameSize
        {
            get { return (PortableSize)GetValue("InputFrameSize"); }
            set { SetValueNoTrackUndo( value, "InputFrameSize"); }
        }

        [Encoder100InfoProperty]
        public double InputFrameRate
        {
            get { return (double)GetValue("InputFrameRate"); }
            set { SetValueNoTrackUndo(value, "InputFrameRate"); }
        }

        [Encoder100InfoProperty]
        public bool InputIsInterlaced
        {
            get { return (bool)GetValue("InputIsInterlaced"); }
            set { SetValueNoTrackUndo(value, "InputIsInterlaced"); }
        }

        [Encoder100InfoProperty]
        public bool InputPresent
        {
            get { return (bool)GetValue("InputPresent"); }
            set { SetValueNoTrackUndo(value, "InputPresent"); }
        }

        [Encoder100InfoProperty]
        public Encoder100EncoderState State
        {
            get { return (Encoder100EncoderState)GetValue("State"); }
            set { SetValueNoTrackUndo(value, "State"); }
        }

        /// <summary>
        /// Stored as long, while TargetBitrate is int. Unboxing a boxed long to int throws
        /// InvalidCastException, so each stored value's type must match its property.
        /// </summary>
        [Encoder100InfoProperty]
        public long Bitrate
        {
            get { return (long)GetValue("Bitrate"); }
            set { SetValueNoTrackUndo(value, "Bitrate"); }
        }

        [Encoder100InfoProperty]
        public double AverageBitrate
        {
            get { return (double)GetValue("AverageBitrate"); }
            set { SetValueNoTrackUndo(value, "AverageBitrate"); }
        }

        [Encoder100InfoProperty]
        public long Framerate
        {
            get { return (long)GetValue("Framerate"); }
            set { SetValueNoTrackUndo(value, "Framerate"); }
        }

        [Encoder100InfoProperty]
        public double AverageFramerate
        {
            get { return (double)GetValue("AverageFramerate"); }
            set { SetValueNoTrackUndo(value, "AverageFramerate"); }
        }

        public Encoder100AudioInPort AudioCaptureInPort
        {
            get { return (Encoder100AudioInPort)GetValue("AudioCaptureInPort"); }
            set { SetValueNoTrackUndo( value, "AudioCaptureInPort"); }
        }

        public PortableSize FrameSize
        {
            get { return (PortableSize) GetValue("FrameSize"); }
            set { SetValueNoTrackUndo( value, "FrameSize"); }
        }

        public Encoder100AudioSamplingRate AudioCaptureSampleRate
        {
            get { return (Encoder100AudioSamplingRate)GetValue("AudioCaptureSampleRate"); }
            set { SetValueNoTrackUndo( value, "AudioCaptureSampleRate"); }
        }

        public Encoder100FrameSizeOrigin FrameSizeOrigin
        {
            get { return (Encoder100FrameSizeOrigin)GetValue("FrameSizeOrigin"); }
            set { SetValueNoTrackUndo( value, "FrameSizeOrigin"); }
        }

        public int TargetBitrate
        {
            get { return (int)GetValue("TargetBitrate"); }
            set { SetValueNoTrackUndo(value, "TargetBitrate"); }
        }

        public Encoder100AudioBitrate AudioEncodeBitrate
        {
            get { return (Encoder100AudioBitrate)GetValue("AudioEncodeBitrate"); }
            set { SetValueNoTrackUndo( value, "AudioEncodeBitrate"); }
        }

        public bool AllowFrameSkipping
        {
            get { return (bool)GetValue("AllowFrameSkipping"); }
            set { SetValueNoTrackUndo(value, "AllowFrameSkipping"); }
        }

        public Encoder100EncodingPreset EncodingStrategy
        {
            get { return (Encoder100EncodingPreset) GetValue("EncodingStrategy"); }
            set { SetValueNoTrackUndo( value, "EncodingStrategy"); }
        }

        public int RtspPort
        {
            get { return (int)GetValue("RtspPort"); }
            set { SetValueNoTrackUndo(value, "RtspPort"); }
        }

        public string MulticastIPAddress
        {
            get { return (string)GetValue("MulticastIPAddress"); }
            set { SetValueNoTrackUndo( value, "MulticastIPAddress"); }
        }

        public int MulticastTimeToLive
        {
            get { return (int)GetValue("MulticastTimeToLive"); }
            set { SetValueNoTrackUndo(value, "MulticastTimeToLive"); }
        }

        public bool UseDhcp
        {
            get { return (bool)GetValue("UseDhcp"); }
            set { SetValueNoTrackUndo(value, "UseDhcp"); }
        }

        public string IPAddress
        {
            get { return (string)GetValue("IPAddress"); }
            set { SetValueNoTrackUndo( value, "IPAddress"); }
        }

        public string IPSubnetMask 
        {
            get { return (string)GetValue("IPSubnetMask"); }
            set { SetValueNoTrackUndo( value, "IPSubnetMask"); }
        }

        public string IPGateway
        {
            get { return (string)GetValue("IPGateway"); }
            set { SetValueNoTrackUndo( value, "IPGateway"); }
        }


        public string MacAddress
        {
            get { return (string)GetValue("MacAddress"); }
            set { SetValueNoTrackUndo( value, "MacAddress"); }
        }

        /// <summary>
        /// Getter only. XmlSerializer handles only public read/write properties, so DeepCopy does
        /// not carry this value or Version.
        /// </summary>
        public string SerialNumber
        {
            get { return (string)GetValue("SerialNumber"); }
        }

        public string Version
        {
            get { return (string)GetValue("Version"); }
        }


        /// <summary>
        /// Serializes this object to memory and reads it back, which yields a new instance built
        /// through the parameterless constructor. Only public read/write properties without
        /// XmlIgnore survive the trip, including the info properties.
        /// </summary>
        public Encoder100 DeepCopy()
        {
            // The serializer is bound to Encoder100 itself, so serializing a derived instance
            // whose type it was not told about throws InvalidOperationException.
            XmlSerializer serializer = new XmlSerializer(typeof(Encoder100));
            Encoder100 clone = null;
            using (MemoryStream ms = new MemoryStream())
            {
                serializer.Serialize(ms, this);
                // Rewinds to the start, because otherwise Deserialize would read from the end of
                // the stream.
                ms.Position = 0;
                clone = (Encoder100)serializer.Deserialize(ms);
            }
            return clone;
        }

        /// <summary>
        /// Accepts the named property's change first, so handlers of the UpdatedFromDevice
        /// notification run after the accept.
        /// </summary>
        public void AcceptUpdateFromDevice(string propertyName)
        {
            AcceptChange(propertyName);
            RaisePropertyChanged("UpdatedFromDevice");
        }
    }
}

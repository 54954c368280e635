/*
 * Represents one numbered IP stream entry with a name, URL and transport, each stored by property
 * name in the base store. FullName is derived from Number. The constructor registers empty or Auto
 * defaults, and Clear reverts everything except Number.
 */
using System;
using System.Diagnostics;
using ObsaLix.Core.Devices;
using CustomTypeConverters = ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    [DebuggerDisplay("{FullName} {Name} {URL}")]
    public class IPStream : DaltalinBase, IXmlableOverride
    {
        /// <summary>
        /// Number 3 formats as "IP_Streams.Stream3".
        /// </summary>
        public static readonly string NameFormat = "IP_Streams.Stream{0}";

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string Alias { get { return base.Alias; } set { base.Alias = value; } }

        [InternalOnlyProperty]
        [XmlIgnore]
        public override string FullName { get { return String.Format(NameFormat, Number); } }

        /// <summary>
        /// Carries DeviceReadOnlyProperty and SerializationOrder(1).
        /// </summary>
        [DeviceReadOnlyProperty]
        [SerializationOrder(1)]
        public int Number
        {
            get { return (int)GetValue("Number"); }
            set { SetValueNoTrackUndo( value, "Number"); }
        }

        public String Name
        {
            get { return (string)GetValue("Name"); }
            set { SetValueNoTrackUndo( value, "Name"); }
        }


        /// <summary>
        /// The URL is converted through UriEscapedStringTypeConverter.
        /// </summary>
        [CustomTypeConverters.PropertyTypeConverter(typeof(CustomTypeConverters.UriEscapedStringTypeConverter))]
        public string URL
        {
            get { return (string)GetValue("URL"); }
            set { SetValueNoTrackUndo( value, "URL"); }
        }

        public StreamTransport Transport
        {
            get { return (StreamTransport)GetValue("Transport"); }
            set { SetValueNoTrackUndo( value, "Transport"); }
        }

        /// <summary>
        /// Defaults are an empty Name, an empty URL and Auto transport, all marked as defaults.
        /// </summary>
        public IPStream()
        {
            this.SetValue(String.Empty, "Name", defaultValue: true);
            this.SetValue(String.Empty, "URL", defaultValue: true);
            this.SetValue(StreamTransport.Auto, "Transport", defaultValue: true);
        }

        /// <summary>
        /// Number is left alone, so the entry keeps the same FullName after clearing.
        /// </summary>
        public void Clear()
        {
            RevertToDefaults("Name");
            RevertToDefaults("URL");
            RevertToDefaults("Transport");
        }
    }
}

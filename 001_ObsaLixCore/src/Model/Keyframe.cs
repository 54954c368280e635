using System;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// One storyboard key frame in the flat form the device and the configuration file use: the
    /// property of an object, the value it takes at KeyTime and how it gets there.
    /// Storyboard.Animations turns it into a typed key frame of an animation.
    /// </summary>
    public class Keyframe : DaltalinBase
    {
        private object _targetObject;
        [PropertyTypeConverter(typeof(ReferencedObjectTypeConverter))]
        public object TargetObject
        {
            get { return _targetObject; }
            set { Set(ref _targetObject, value); }
        }

        private string _targetProperty;
        public string TargetProperty
        {
            get { return _targetProperty; }
            set { Set(ref _targetProperty, value); }
        }

        private TimeSpan _keyTime = TimeSpan.Zero;
        [PropertyTypeConverter(typeof(TimeSpanMillisecondsTypeConverter))]
        public TimeSpan KeyTime
        {
            get { return _keyTime; }
            set { Set(ref _keyTime, value); }
        }

        private string _value;
        public string Value
        {
            get { return _value; }
            set { Set(ref _value, value); }
        }

        private KeyFrameType _keyFrameType;
        public KeyFrameType KeyFrameType
        {
            get { return _keyFrameType; }
            set { Set(ref _keyFrameType, value); }
        }

        /// <summary>
        /// The device's text of the key frame, "(object.property,milliseconds,value,type)", e.g.
        /// "(Window1.CanWidth,1000,1920,Linear)". Setting it reads every part back; the object is
        /// looked up by full name or alias in the configuration.
        /// </summary>
        [XmlIgnore, InternalOnlyProperty]
        public string StringList
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, "({0}.{1},{2},{3},{4})",
                    (TargetObject as DaltalinBase)?.FullName, TargetProperty, (int)KeyTime.TotalMilliseconds, Value, KeyFrameType);
            }
            set
            {
                var fields = value.Trim('(', ')').SplitCSV();
                var target = fields[0];
                var dot = target.LastIndexOf('.');
                var objectName = target.Substring(0, dot);

                TargetObject = Configuration.Aliases.FirstOrDefault(i => i.FullName == objectName || i.Alias == objectName);
                TargetProperty = target.Substring(dot + 1);
                KeyTime = TimeSpan.FromMilliseconds(int.Parse(fields[1], CultureInfo.InvariantCulture));
                Value = fields[2];
                KeyFrameType = (KeyFrameType)Enum.Parse(typeof(KeyFrameType), fields[3], true);
            }
        }
    }
}

/*
 * Turns device text responses into XML attributes and numbers, and decides by reflection which
 * properties of IXmlable-declared types take part in serialisation. MakeXElement and the two
 * Try... parsers read response text through the string extension methods, while GetPropertyList
 * relies on ShouldSerializeProperty, which reads property attributes in light of the direction of
 * transfer. The SynchronizationMode property raises change notification when set.
 */
using ObsaLix.Core.Model;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using System;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Collections;
using MvvmCross.Platform;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Messaging;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.Devices
{
    public partial class CORIOmasterController
    {
        /// <summary>
        /// Each response line that parses as a property and value becomes one attribute of a new
        /// element; "&lt;Empty&gt;" is stored as an empty string and "&lt;...&gt;" values are
        /// dropped. Two lines with the same property name make XElement.Add throw, because an
        /// element can't hold duplicate attributes.
        /// </summary>
        public XElement MakeXElement(string name, IMessage message)
        {
            XElement xi = new XElement(name);

            foreach (var line in message.Response)
            {
                string propName, propValue;
                if (line.TryExtractPropertyValue(out propName, out propValue, true))
                {
                    if (propValue == "<Empty>")
                        propValue = "";

                    if (propValue != "<...>")
                    {
                        XAttribute xa = new XAttribute(propName, propValue);
                        xi.Add(xa);
                    }

                }
            }

            return xi;
        }

        /// <summary>
        /// prefix is placed into the regex as pattern text and the match isn't anchored, so prefix
        /// "Slot" with menu name "Slot12" gives 12. number stays -1 when the response has no menu
        /// value or no match; a digit run too large for int makes Int32.Parse throw.
        /// </summary>
        public bool TryGetItemNumber(string response, string prefix, out int number)
        {
            number = -1;

            string menuName, menuValue;
            if (response.TryExtractMenuValue(out menuName, out menuValue))
            {
                var pairs = Regex.Match(menuName, $"{prefix}(?<NUMBER>\\d+)");
                if (pairs.Success)
                {
                    number = Int32.Parse(pairs.Groups["NUMBER"].Value);
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Same as TryGetItemNumber, but the match is one capital letter, so "RegionB" with prefix
        /// "Region" gives "B"; number stays "" on failure.
        /// </summary>
        public bool TryGetRegionNumber(string response, string prefix, out string number)
        {
            number = "";

            string menuName, menuValue;
            if (response.TryExtractMenuValue(out menuName, out menuValue))
            {
                var pairs = Regex.Match(menuName, $"{prefix}(?<NUMBER>[A-Z])");
                if (pairs.Success)
                {
                    number = pairs.Groups["NUMBER"].Value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Properties are sorted by name, and only readable ones declared on an IXmlable type are
        /// kept. Each value is read, so getters run, because ShouldSerializeProperty needs the
        /// value for DeviceIgnorePropertyIf.
        /// </summary>
        public virtual IEnumerable<PropertyInfo> GetPropertyList(object obj, SerializeDirection direction)
        {
            List<PropertyInfo> piList = new List<PropertyInfo>();

            foreach (PropertyInfo pInfo in obj.GetType().GetRuntimeProperties().OrderBy(o => o.Name))
            {
                var dType = pInfo.DeclaringType.GetTypeInfo();
                if (pInfo.CanRead && typeof(IXmlable).GetTypeInfo().IsAssignableFrom(dType))
                {
                    object pValue = pInfo.GetValue(obj);
                    if (ShouldSerializeProperty(direction, pInfo, pValue))
                        piList.Add(pInfo);
                }
            }

            return piList;
        }

        /// <summary>
        /// A property is skipped when it has an attribute matching InternalOnlyPropertyAttribute, a
        /// read-only attribute when serialising, a write-only attribute when deserialising, or a
        /// DeviceIgnorePropertyIf whose CheckIfAllowed returns true for the value. The first such
        /// attribute stops the scan.
        /// </summary>
        public bool ShouldSerializeProperty(SerializeDirection direction, PropertyInfo pInfo, object pValue)
        {
            bool ignoreProp = false;
            foreach (var attr in pInfo.GetCustomAttributes(inherit: true))
            {
                if (attr.GetType().IsAssignableFrom(typeof(InternalOnlyPropertyAttribute)) ||
                    (direction == SerializeDirection.Serialise && attr.GetType().IsAssignableFrom(typeof(DeviceReadOnlyPropertyAttribute))) ||
                    (direction == SerializeDirection.Deserialize && attr.GetType().IsAssignableFrom(typeof(DeviceWriteOnlyPropertyAttribute))) ||
                    (attr.GetType().IsAssignableFrom(typeof(DeviceIgnorePropertyIf)) && ((DeviceIgnorePropertyIf)attr).CheckIfAllowed(pValue)))
                { ignoreProp = true; break; }
            }

            return !ignoreProp;
        }

        private SynchronizationMode _synchronizationMode;
        public SynchronizationMode SynchronizationMode { get { return _synchronizationMode; } set { _synchronizationMode = value; RaisePropertyChanged("SynchronizationMode"); } }
    }
}

/*
 * Acts as the base model item: values live in the inherited keyed store, and this class adds a
 * full name, an alias and conversion of properties to and from text. Alias falls back to FullName
 * while it holds the NULL sentinel. A rejected alias is kept aside so the next read shows it
 * together with its errors. Serialise and Deserialise walk the properties supplied by the
 * serialize manager in SerializationOrder order, writing each value as an XML attribute. The
 * SetPropertyFromString and GetPropertyAsString pair converts values in both directions.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;
using System.Globalization;

namespace ObsaLix.Core.Model
{
    public abstract class DaltalinBase : MvxModel, IXmlable, IXmlableOverride
    {
        private const string LogTag = "cb";

        public DaltalinBase()
        {
           // The stored alias starts as the NULL sentinel, so reads return FullName until an alias
           // is actually set.
           SetValue(NULL, "Alias", Operation.DefaultValue, preventUndoAction: true);
           SetValue(string.Empty, "FullName", Operation.DefaultValue, preventUndoAction: true);
   
        }

        protected IEditorItemProperty _editorItemProperties;

        public static string NoValue = "<No Value>";
        public static string EmptyList = "<Empty>";
        /// <summary>
        /// The literal text "NULL" marks an unset alias. It is also written for null property
        /// values, so reading it back into Alias is again treated as unset.
        /// </summary>
        public static string NULL = "NULL";

        [DeviceReadOnlyProperty]
        public virtual string FullName
        {
            get
            {
                return (string)GetValue("FullName");
            }
            set
            {
                // Alias is notified only when the full name really changed and the alias is unset,
                // because only then does the displayed alias change.
                if (SetValue(value, "FullName") && (string)GetValue("Alias") == NULL)
                {
                    RaisePropertyChanged("Alias");
                }
            }
        }

        [DoNotResetProperty]
        [SerializationOrder(1)]
        public virtual string Alias
        {
            get
            {
                var result = (string)GetValue("Alias");
                // A rejected value is returned on one read only, and its errors stay. For example,
                // setting "1cam" makes the next read return "1cam". The read after that returns
                // the stored alias and removes the Alias error.
                if (_notValidAlias != null)
                {
                    result = _notValidAlias;
                    _notValidAlias = null;
                }
                else
                {
                    RemoveError("Alias");
                }
                if (result == NULL) return FullName;
                return result;
            }
            set
            {
                // Assigning NULL stores the current FullName instead. That name must itself pass
                // the alias checks, or it becomes the pending rejected value.
                if (value == NULL) value = FullName;

                // The current Alias is passed so that re-assigning an item's own alias is not
                // reported as a duplicate. A pending rejected value is dropped first, so Alias
                // reads the current alias and not that value.
                _notValidAlias = null;
                if (IsAliasValid(value, Alias))
                {
                    SetValue(value, "Alias");
                }
                else
                {
                    _notValidAlias = value;
                }
                
            }
        }

        /// <summary>
        /// Holds the most recently rejected alias until Alias is next read.
        /// </summary>
        private string _notValidAlias;

        /// <summary>
        /// Every check runs, so one value can add several errors. The rules are: not empty; not
        /// used by another item unless equal to the current alias (skipped when Configuration is
        /// null); a letter followed by word characters; at most 19 characters. "Cam_01" passes.
        /// "1cam", "cam-1" and a 20-character name fail.
        /// </summary>
        private bool IsAliasValid(string newValue, string self)
        {
            var result = true;
            if (string.IsNullOrEmpty(newValue))
            {
                AddError(LocalStrings.AliasFormatInformation, "Alias");
                result = false;
            }
            else
            {
                if (newValue != self)
                {
                    if (Configuration?.IsAliasUsed(newValue, this) == true)
                    {
                        AddError(string.Format(LocalStrings.AliasAlreadyInUse, newValue), "Alias");
                        result = false;
                    }
                }

                if (!Regex.IsMatch(newValue, "^[a-zA-Z]\\w*$"))
                {
                    AddError(LocalStrings.AliasFormatInformation, "Alias");
                    result = false;
                }

                if (newValue.Length > 19)
                {
                    AddError(LocalStrings.AliasFormatInformation, "Alias");
                    result = false;
                }
            }

            if (result)
            {
                RemoveError("Alias");
            }

            return result;
        }

        public virtual void UpdatePixelMode()
        {
            // Resolves the application service through the Mvx container on every call. Calling it
            // again switches between canvas and physical editor properties after the setting
            // changes.
            if (Mvx.Resolve<IApplicationService>().ApplicationSettings.EditorPixelMode == PixelMode.Canvas)
            {
                _editorItemProperties = new CanvasEditorItemProperties();
            }
            else
            {
                _editorItemProperties = new PhysicalEditorItemProperties();
            }
        }

        public override string ToString()
        {
            return FullName;
        }

        public void Serialise(XElement node, ISerializeManager manager)
        {
            // OnSerialise writes the attributes, then OnSerialised runs as a hook for subclasses
            // that append further content.
            OnSerialise(node, manager);
            OnSerialised(node, manager);
        }

        public virtual void OnSerialise(XElement node, ISerializeManager manager)
        {
            // loop through all properties of this object
            var propertyList = manager.GetPropertyList(this, SerializeDirection.Serialise);
            // Properties with SerializationOrder come first, lowest number first. The rest follow
            // in the order the manager returned them, because OrderBy is stable.
            foreach (var pi in propertyList.OrderBy(p => p.GetCustomAttribute<SerializationOrderAttribute>()?.OrderNumber ?? int.MaxValue))
            {
                // In ChangesOnly mode only properties reported as changed are written.
                if (manager.SynchronizationMode == SynchronizationMode.ChangesOnly && !HasChanged(pi.Name)) continue;
                
                // if we have a value set for this property
                // serialise it to the xml node
                var v = GetPropertyAsString(pi);

                if (v == null)
                {
                    // XAttribute does not accept a null value, so null is written as the NULL
                    // text.
                    v = NULL;
                }

                node.Add(new XAttribute(pi.Name, v));
            }
        }

        public virtual void OnSerialised(XElement node, ISerializeManager manager)
        {
    
        }

        public void Deserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            OnDeserialise(node, manager, parameters);
            OnDeserialised(node, manager, parameters);
        }

        public virtual void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // loop through all the properties for this object
            var propertyList = manager.GetPropertyList(this, SerializeDirection.Deserialize);
            foreach (var pi in propertyList.OrderBy(p => p.GetCustomAttribute<SerializationOrderAttribute>()?.OrderNumber ?? int.MaxValue))
            {
                // Read-only properties and attributes absent from the node are skipped, so missing
                // values keep their current or default values.
                if(pi.CanWrite == false) continue;

                // if a property is present in the xml node, set the value for this object
                var xa = node.Attribute(pi.Name);
                if(xa == null) continue;

                var v = xa.Value;
                try
                {
                    // The value goes through the property setter, so setter logic such as alias
                    // validation runs. A value that fails to convert is logged, and the remaining
                    // properties are still read.
                    SetPropertyFromString(pi, v, false);
                }
                catch (Exception ex)
                {
                    Mvx.TaggedError(LogTag, $"{ex}");
                }
            }
        }

        public virtual void OnDeserialised(XElement node, ISerializeManager manager, params object[] parameters)
        {
            
        }

        public void SetPropertyFromString(string propertyName, string newValue, bool autoAccept = false, bool throwException = true)
        {
            // An unknown name yields a null PropertyInfo, which the overload below ignores without
            // error.
            var pi = GetType().GetProperty(propertyName);
            try
            {
                SetPropertyFromString(pi, newValue, autoAccept);
            }
            catch (Exception) when (!throwException)
            {
                // The caller asked for a value that fails to parse to be skipped.
            }
        }

        public void SetPropertyFromString(PropertyInfo pi, string value, bool autoAccept = false)
        {
            if(pi == null) return;

            object v;

            // Conversion order: custom converter attribute (built with this item's Configuration),
            // then Version, then PortableColor, then enum, then Convert.ChangeType.
            var x = pi.GetCustomAttribute(typeof (PropertyTypeConverterAttribute), true) as PropertyTypeConverterAttribute;

            if (x != null)
            {
                var c = ObjectCreator.Create(x.Converter, new { Configuration }) as ICustomTypeConverter;
                v = c.ConvertTo(value);
            }
            else if (pi.PropertyType == typeof(Version))
            {
                v = Version.Parse(value);
            }
            else if (pi.PropertyType == typeof(PortableColor))
            {
                v = PortableColor.Parse(value);
            }
            else if (pi.PropertyType.GetTypeInfo().IsEnum)
            {
                // Enum names are matched case-insensitively, so "holdon" parses like "HoldOn".
                v = Enum.Parse(pi.PropertyType, value, true);
            }
            else
            {
                // The invariant culture makes "1.5" parse as 1.5 under any locale, matching how
                // values are written.
                v = Convert.ChangeType(value, pi.PropertyType, CultureInfo.InvariantCulture);
            }

            pi.SetValue(this, v);

            if (autoAccept)
            {
                // autoAccept calls AcceptChange for the property right after setting it.
                AcceptChange(pi.Name);
            }
        }


        public string GetPropertyAsString(string propertyName, object value)
        {
            var pi = this.PropertyInfo(propertyName);
            return GetPropertyAsString(pi, value);
        }

        public string GetPropertyAsString(string propertyName)
        {
            var pi = this.PropertyInfo(propertyName);
            return GetPropertyAsString(pi);
        }

        public string GetPropertyAsString(PropertyInfo pi)
        {
            // invoke the property getter
            var value = pi.GetValue(this);
            return GetPropertyAsString(pi, value);
        }

        /// <summary>
        /// Mirrors SetPropertyFromString branch for branch, so text written here parses back to the
        /// same type. The fallback turns a null value into an empty string.
        /// </summary>
        public string GetPropertyAsString(PropertyInfo pi, object value)
        {
            string v;
            var x = pi.GetCustomAttribute(typeof(PropertyTypeConverterAttribute), true) as PropertyTypeConverterAttribute;
            if (x != null)
            {
                var c = ObjectCreator.Create(x.Converter, new { Configuration }) as ICustomTypeConverter;
                v = c.ConvertFrom(value);
            }
            else if (pi.PropertyType == typeof(DateTime))
            {
                v = ((DateTime)value).ToString(CultureInfo.InvariantCulture);
            }
            else if (pi.PropertyType == typeof(Version))
            {
                v = ((Version) value).ToString();
            }
            else if (pi.PropertyType == typeof(PortableColor))
            {
                // Colours are written as their RGB value.
                v = ((PortableColor) value).RGB.ToString();
            }
            else if (pi.PropertyType.GetTypeInfo().IsEnum)
            {
                v = value.ToString();
            }
            else
            {
                v = Convert.ToString(value, CultureInfo.InvariantCulture);
            }

            return v;
        }
    }
}

using System;

namespace ObsaLix.Core.Devices
{
    /// <summary>
    /// This attribute is used to ignore properties during serialisation (write to device string) based on a check, used for ignoreing selectable properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = true)]
    public class DeviceIgnorePropertyIf : Attribute
    {
        public object Value { get; private set; }

        /// <summary>
        /// Ignore this property if the contained value is equal to passed in value
        /// </summary>
        /// <param name="value"></param>
        public DeviceIgnorePropertyIf(object value)
        {
            this.Value = value;
        }

        public virtual bool CheckIfAllowed(object obj)
        {
            // Returns true only when the value equals Value, with two nulls counting as equal; a
            // true result means the property is ignored.
            if (!(this.Value?.Equals(obj) ?? obj == null))
            {
                return false;
            }

            return true;
        }
    }

}

/*
 * Declares a marker attribute with no data that can be placed once on a property and is inherited
 * by overriding properties.
 */
using ObsaLix.Core.Devices;
using System;

namespace ObsaLix.Core.Model
{
    [AttributeUsage(AttributeTargets.Property,
                    Inherited = true,
                    AllowMultiple = false)]
    public class DoNotResetPropertyAttribute : Attribute
    {
        public DoNotResetPropertyAttribute() { }
    }
}

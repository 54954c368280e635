/*
 * Marks a property that may carry several instances and is inherited by overrides; the code that
 * reads it gives it meaning.
 */
using System;

namespace ObsaLix.Core.Model
{
    [AttributeUsage(
    AttributeTargets.Property,
    Inherited = true,
    AllowMultiple = true)]
    public class DeviceReadOnlyPropertyAttribute : Attribute
    {
    }
}

using System;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Marks a property whose value is written to the device but never read back from it.
    /// </summary>
    [AttributeUsage(
    AttributeTargets.Property,
    Inherited = true,
    AllowMultiple = true)]
    public class DeviceWriteOnlyPropertyAttribute : Attribute
    {
    }
}

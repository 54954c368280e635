/*
 * Decides which properties of an object take part in serialisation in a given direction, and holds
 * a synchronization mode whose default is FullSyncRequired.
 */
using System.Collections.Generic;
using System.Reflection;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices
{
    public interface ISerializeManager
    {
        IEnumerable<PropertyInfo> GetPropertyList(object obj, SerializeDirection direction);

        bool ShouldSerializeProperty(SerializeDirection direction, PropertyInfo pInfo, object pValue);

        SynchronizationMode SynchronizationMode { get; set; }
    }
}

/*
 * Captures one pending property change on a DaltalinBase item, with both a string and an object
 * form of the new value, and passes the object value back to the item through AcceptChange. Each
 * change has a key built from the item's full name and either the property name or the name a
 * RemapAttribute gives. ChangeInfoOrderComparer sorts changes by the number a
 * SerializationOrderAttribute assigns.
 */
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace ObsaLix.Core.Devices
{
    public class ChangeInfo
    {
        public int Order { get; private set; }

        public string Key { get; private set; }

        public DaltalinBase Item { get; private set; }

        public string PropertyName { get; private set; }

        public string Value { get; set; }

        public object ObjectValue { get; private set; }

        public ChangeInfo(DaltalinBase item, string propertyName, string value, object objectValue)
        {
            var remapAttr = Reflected.PropertyAttribute<RemapAttribute>(item, propertyName);

            var name = remapAttr == null ? propertyName : remapAttr.Name;
            // For example, item full name "Dev1" and property "Gain" remapped to "G" give the key
            // "Dev1.G".
            Key = item.FullName + '.' + name;

            Item = item;
            PropertyName = propertyName;
            Value = value;
            ObjectValue = objectValue;

            // Properties without the attribute get int.MaxValue, so they sort after every numbered
            // one.
            Order = Reflected.PropertyInfo(Item, PropertyName).GetCustomAttribute<SerializationOrderAttribute>()?.OrderNumber ?? int.MaxValue;
        }

        public void AcceptChange()
        {
            Item.AcceptChange(PropertyName, ObjectValue);
        }

        public void Update(ChangeInfo ci)
        {
            // Only the two values are copied; key, item, property name and order stay as
            // constructed.
            Value = ci.Value;
            ObjectValue = ci.ObjectValue;
        }
    }

    public class ChangeInfoOrderComparer : IComparer<ChangeInfo>
    {
        public static ChangeInfoOrderComparer Instance = new ChangeInfoOrderComparer();

        public int Compare(ChangeInfo x, ChangeInfo y)
        {

            return x.Order.CompareTo(y.Order);
        }
    }

    public class RemapAttribute : Attribute
    {
        public String Name { get; private set; }
        public RemapAttribute(string name)
        {
            Name = name;
        }
    }

    [AttributeUsage(AttributeTargets.Property, Inherited = true, AllowMultiple = false)]
    public class SerializationOrderAttribute : Attribute
    {
        public SerializationOrderAttribute(int orderNumber)
        {
            OrderNumber = orderNumber;
        }

        public int OrderNumber { get; private set; }
    }
}

/*
 * Declares two property attributes for key frames: one tags a property with a KeyFrameType, the
 * other gives it an order number.
 */
using ObsaLix.Core.Devices;
using System;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// AllowMultiple is true here, so a property can carry several key frame types.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
                    Inherited = true,
                    AllowMultiple = true)]
    public class KeyFrameTypeAttribute : Attribute
    {
        public KeyFrameTypeAttribute(KeyFrameType keyFrameType)
        {
            KeyFrameType = keyFrameType;
        }

        public KeyFrameType KeyFrameType
        {
            get;
            private set;
        }
    }
    /// <summary>
    /// Only one order number is allowed per property, unlike the type attribute above.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property,
                    Inherited = true,
                    AllowMultiple = false)]
    public class KeyFrameOrderAttribute : Attribute
    {
        public KeyFrameOrderAttribute(int orderNumber)
        {
            OrderNumber = orderNumber;
        }

        public int OrderNumber
        {
            get;
            private set;
        }
    }
}

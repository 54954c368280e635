/*
 * Converts between objects and strings: ConvertFrom yields a string, ConvertTo yields an object.
 */
using System;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
    public interface ICustomTypeConverter
    {
        String ConvertFrom(Object value);

        Object ConvertTo(String value);
    }
}

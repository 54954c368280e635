/*
 * Marks a property with the converter type to use for it; only one is allowed per property, and
 * overrides inherit it.
 */
using System;

namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	[AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
	public class PropertyTypeConverterAttribute : Attribute
	{
		public PropertyTypeConverterAttribute(Type converter)
		{
			Converter = converter;
		}

		public Type Converter { get; private set; }
	}
}

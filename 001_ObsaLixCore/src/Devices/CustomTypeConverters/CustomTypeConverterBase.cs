/*
 * Shared base for the converters; Configuration is the model that the Referenced converters search
 * when resolving names.
 */
namespace ObsaLix.Core.Devices.CustomTypeConverters
{
	public abstract class CustomTypeConverterBase : ICustomTypeConverter
	{
		public CORIOmaster Configuration { get; set; }
		public abstract string ConvertFrom(object value);
		public abstract object ConvertTo(string value);
	}
}

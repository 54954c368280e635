namespace ObsaLix.Core.Extensions
{
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using Core.Devices;

	public static class ResourcesExtensions
	{
		public static Stream GetFromEmbeddedResource(this string resourceID)
		{
			Stream resourceData = null;

			Assembly coreAssembly =
#if NETFX_CORE
typeof(CORIOmax).GetTypeInfo().Assembly;
#else
typeof(CORIOmax).Assembly;
#endif

			// usually, would only expect one field containting this resourceID string... probably...
			var r = coreAssembly.GetManifestResourceNames().Where(s => s.Contains(resourceID)).FirstOrDefault();

			if (r != null)
			{
				resourceData = coreAssembly.GetManifestResourceStream(r);
			}

			return resourceData;
		}
	}
}

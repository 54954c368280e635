/*
 * Declares an Initialise call and a Cleanup call for a region provider.
 */
namespace ObsaLix.Core.Providers
{
	public interface IMWPRegionProvider
	{
		void Cleanup();
		void Initialise();
	}
}

/*
 * Lets a type expose its MediaStorage through one read-only property.
 */
namespace ObsaLix.Core.Model.Storage
{
	public interface IMediaStorage
	{
		MediaStorage Storage { get; }
	}
}

/*
 * Lists the two power transitions: resuming and suspending.
 */
namespace ObsaLix.Core.Services
{
	public enum PowerModes
	{
		Resume,
		Suspend
	}
}

/*
 * Lists two ways a dashboard action can run: immediate or synchronised.
 */
namespace ObsaLix.Core.Services
{
	public enum DashboardExecutionMode
	{
		Immediate,
		Synchronised
	}
}

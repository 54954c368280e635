/*
 * SDIOutputConnector is an SDI video output that adds nothing to VideoOutputConnector.
 */
namespace ObsaLix.Core.Model
{
	public class SDIOutputConnector : VideoOutputConnector
	{
	}
}

/*
 * SDIInputConnector is an SDI video input that adds a TypeChoice value held in the value store.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
	public class SDIInputConnector : VideoInputConnector
	{
		[DeviceReadOnlyProperty]
		public SDITypeChoice TypeChoice {
			get { return (SDITypeChoice)GetValue("TypeChoice"); }
			set { SetValue(value, "TypeChoice"); }
		}
	}
}

/*
 * A mutable data holder pairing a SettingTypes value with a text string.
 */
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels
{
	public class SettingMenu
	{
		public SettingTypes SettingType { get; set; }
        public string Text { get; set; }

		public SettingMenu()
		{

		}
	}
}

/*
 * Results of the Avip card network settings dialog: close, or save and close.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
	public enum AvipCardNetworkSettingsButtons
	{
		Close,
		SaveAndClose
	}
}

/*
 * Encoder100 encoding profiles: three named presets (high quality, balanced and low bandwidth)
 * plus Custom.
 */
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using ObsaLix.Core.Services;
using ObsaLix.Core.CORIOdiscover;
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
	public enum Encoder100Profiles
	{
		HighQualty,
		Balanced,
		LowBandwidth,
		Custom
	}
}

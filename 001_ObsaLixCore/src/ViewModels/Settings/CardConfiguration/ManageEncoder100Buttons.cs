/*
 * Results of the manage Encoder100 dialog: close or apply.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
    public enum ManageEncoder100Buttons
    {
		Close,
		Apply
    }
}

using MvvmCross.Platform.IoC;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels
{
    /// <summary>
    /// The wall editor's preset management page, over the presets the preset manager keeps.
    /// </summary>
    public class PresetManagmentViewModel : BasePageViewModel
    {
        [MvxInject]
        public IPresetManagerProvider PresetManagerProvider { get; set; }
    }
}

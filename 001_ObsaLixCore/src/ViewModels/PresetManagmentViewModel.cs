using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.Model;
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

        /// <summary>
        /// The provider replaces its list on each refresh, so this reads it through.
        /// </summary>
        public ObservableCollection<PresetItem> Presets => PresetManagerProvider.Presets;

        /// <summary>
        /// Storyboards named in the wall editor since the list was built appear when the page is shown.
        /// </summary>
        protected override void OnNavigatingTo()
        {
            base.OnNavigatingTo();
            PresetManagerProvider.RefreshPresetList();
            RaisePropertyChanged(nameof(Presets));
        }

        [MvxCommand("TakePreset")]
        public async Task TakePreset(PresetItem preset)
        {
            UsageReporting.ReportUsage("PresetManagement_TakePreset", preset.Name);
            await PresetManagerProvider.TakePreset(preset);
        }

        [MvxCommand("DeletePreset")]
        public async Task DeletePreset(PresetItem preset)
        {
            UsageReporting.ReportUsage("PresetManagement_DeletePreset", preset.Name);
            await PresetManagerProvider.DeletePreset(preset);
        }
    }
}

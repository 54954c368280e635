/*
 * Contract for a list of presets and the active one. Callers can refresh the list, delete a
 * preset, take one with a success flag, or rebuild wall-editor items from it.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Services
{
    public interface IPresetManagerService
    {
        ObservableCollection<PresetItem> Presets { get; set; }

        void RefreshPresetList();

        PresetItem ActivePreset { get; }

        Task DeletePreset(PresetItem preset);

        Task<bool> TakePreset(PresetItem preset);

        void UpdateWallEditorItems(PresetItem preset);
    }
}

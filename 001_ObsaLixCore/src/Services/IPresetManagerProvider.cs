/*
 * Holds the preset list and the active preset, and deletes, takes or refreshes presets.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Services
{
    public interface IPresetManagerProvider
    {
		void CleanUp();

		ObservableCollection<PresetItem> Presets { get; set; }

		void RefreshPresetList();

		PresetItem ActivePreset { get; }

		Task DeletePreset(PresetItem preset);

		Task<bool> TakePreset(PresetItem preset);

		void UpdateWallEditorItems(PresetItem preset);

		/// <summary>
		/// Receives the take step as a delegate returning a Task and reports a bool result.
		/// </summary>
		Task<bool> TakeRequiredAsync(System.Func<Task> takeAction);

		Task TakeConfiguration();
    }
}

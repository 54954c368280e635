/*
 * Keeps two sortable inventories, one of equipment displays and one of equipment sources, each
 * with its own add, remove, save and create-default calls. Displays are assigned to video output
 * connectors, and sources to video input connectors.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;

namespace ObsaLix.Core.Services
{
    public interface IEquipmentManagerService
    {
		SortableObservableCollection<EquipmentDisplay> DisplaysInventory { get; }

		void AssignEquipmentDisplay(
			EquipmentDisplay display,
			VideoOutputConnector outputToAssignEquipment);

		bool AddDisplay(EquipmentDisplay display);

		void RemoveDisplay(EquipmentDisplay itemToRemove);

		void SaveDisplays();

		EquipmentDisplay CreateDefaultEquipmentDisplay(string deviceName);

		SortableObservableCollection<EquipmentSource> SourcesInventory { get; }

		void AssignEquipmentSource(
			EquipmentSource source,
			VideoInputConnector inputToAssignEquipment);

		bool AddSource(EquipmentSource sourceToAdd);

		void RemoveSource(EquipmentSource itemToRemove);

		void SaveSources();

		EquipmentSource CreateDefaultEquipmentSource(string deviceName);
    }
}

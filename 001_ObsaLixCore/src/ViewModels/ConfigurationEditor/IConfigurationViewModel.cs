/*
 * Describes a configuration editor view model: a name, a configuration, a backplane rule and slot
 * view models, with calls to apply rules and accept.
 */
using System.Collections.ObjectModel;
using ObsaLix.Core.Configurations;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
	public interface IConfigurationViewModel
	{
		string Name { get; }

		void ApplyRules();

		IConfiguration Configuration { get; set; }

		BackPlaneRule CurrentBackPlaneRule{ get; set; }

		ObservableCollection<SlotViewModel> SlotViewModels { get; set; }

		void Accepted();
	}
}

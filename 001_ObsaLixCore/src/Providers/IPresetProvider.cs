/*
 * Exposes an observable list of storyboards and an asynchronous take of one storyboard, with
 * Initialise and Cleanup calls and property change notifications.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Providers
{
	public interface IPresetProvider : INotifyPropertyChanged
	{
		ObservableCollection<Storyboard> Storyboards { get; }
		Task TakeStoryboard(Storyboard storyboard);
		void Initialise();
		void Cleanup();
	}
}

/*
 * Keeps console messages in an observable string collection and saves the log to a file.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace ObsaLix.Core.Services
{
    public interface IConsoleMessageService
    {
		ObservableCollection<string> Messages { get; set; }

		Task SaveConsoleLogAsync(string filename);
	}
}

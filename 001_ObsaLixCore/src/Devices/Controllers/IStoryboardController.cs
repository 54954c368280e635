/*
 * Storyboard controller: puts a storyboard, takes a preset by number and removes preset files.
 */
using System.Threading.Tasks;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface IStoryboardController : IController, IPushable, IPullable, IPushableConfiguration
    {
        Task PutAsync(Storyboard storyboard);
        Task TakePreset(int presetNumber);
        Task RemovePresetFiles();


    }
}

/*
 * Builds audio input view models for a given canvas and offers a CleanUp call.
 */
using System.Collections.Generic;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Audio;

namespace ObsaLix.Core.Services
{
    public interface IAudioProvider
    {
        void CleanUp();

        IEnumerable<AudioInputViewModel> GetAudioInputViewModelSourcesFor(Canvas canvas);
    }
}

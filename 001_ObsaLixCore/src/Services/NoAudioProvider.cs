/*
 * Audio provider that does nothing: CleanUp is empty, and the audio input query yields an empty
 * sequence for any canvas.
 */
using System.Collections.Generic;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Audio;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.Services
{
    public class NoAudioProvider : MvxNotifyPropertyChanged, IAudioProvider
    {
        public void CleanUp()
        {
        }

        public IEnumerable<AudioInputViewModel> GetAudioInputViewModelSourcesFor(Canvas canvas)
        {
            yield break;
        }
    }
}

/*
 * Wraps one storyboard, computing its duration and taking it through the injected preset provider
 * when Take runs.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{

    public class MWPStoryboardViewModel : BaseViewModel
	{
        [MvxInject]
        public IPresetProvider PresetProvider { get; set; }

        public Storyboard Storyboard { get; set; }
        public double Duration { get; set; }

        public void Create(Storyboard storyboard)
        {
            Storyboard = storyboard;
            // Duration is the latest key-frame time in milliseconds, e.g. key frames at 0, 1500
            // and 3000 ms give 3000; no key frames give 0.
            Duration = Storyboard.FlattenedIKeyFrames.Any() ?
                        Storyboard.FlattenedIKeyFrames.Max(k => k.KeyTime.TotalMilliseconds) : 0;
        }


        [MvxCommand("Take")]
        public async Task TakeAsync()
        {
            UsageReporting.ReportUsage("MWP_Dashboard_SelectPreset", $"{Storyboard?.Number} {Storyboard?.Name} {Duration}");

            // Any exception from the take is caught and discarded, after usage has already been
            // reported.
            try
            {
                await PresetProvider.TakeStoryboard(Storyboard);
            }
            catch { }
        }
    }
}

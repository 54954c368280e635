/*
 * Wraps one Storyboard for the timeline editor. Play sends it through DeviceManagerService, and
 * RemoveKeyFrame deletes the current keyframe selection.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Resources;
using System;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.TimelineEditor
{
    public class StoryboardViewModel : BaseViewModel
    {
		public Storyboard Storyboard { get; set; }

        public override void Start()
        {
        }

		[MvxCommand("Play")]
		public async Task Play()
		{
			// Busy is cleared once the take finishes, whether it completes or throws.
			Messenger?.Publish(new IsBusyChangedMesssage(this, true));

			try
			{
				await DeviceManagerService.TakeStoryboardAsync(Storyboard);
			}
			finally
			{
				Messenger?.Publish(new IsBusyChangedMesssage(this, false));
			}
		}

		[MvxCommand("RemoveKeyFrame")]
		public void RemoveKeyFrame()
		{
			// Both the selected animation and the selected keyframe must be set; if either is
			// missing, the command does nothing.
			if (Storyboard.SelectedKeyframeAnimation != null && Storyboard.SelectedKeyFrame != null)
			{
				Storyboard.SelectedKeyframeAnimation.Keyframes.Remove(Storyboard.SelectedKeyFrame);
			}
		}
	}
}

/*
 * Holds an animation's playback position and clamps every assigned time into the range zero to
 * sixty seconds before storing it.
 */
using System;

namespace ObsaLix.Core.Model.Animations
{
	public class AnimationClock : DaltalinBase
	{
		public static TimeSpan MaximumSeconds = TimeSpan.FromSeconds(60.0);

		private TimeSpan _currentTime = TimeSpan.Zero;
		public TimeSpan CurrentTime
		{
			get { return _currentTime; }
			set
			{
				if (value.TotalSeconds < 0.0)
					value = TimeSpan.Zero;

				// Example: assigning 75 seconds stores MaximumSeconds instead.
				if (value.TotalSeconds > 60.0)
					value = MaximumSeconds;

				Set(ref _currentTime, value);
			}
		}
	}
}

/*
 * Evaluates an InputConnector animation at the clock's time: each call sorts a copy of the key
 * frames by KeyTime, finds the first frame at or after that time, and returns an exact frame
 * value, the last value past the end, or that frame's interpolation from the previous value.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;

namespace ObsaLix.Core.Model.Animations
{
	[DebuggerDisplay("{TargetObject} {TargetProperty} {KeyFrames.Count}")]
	public class InputAnimationUsingKeyFrames : InputAnimationBase, IKeyFrameAnimation, INotifyPropertyChanged
	{
		/// <summary>
		/// Casts on set, so another collection type throws InvalidCastException and null reaches
		/// the KeyFrames setter's ArgumentNullException.
		/// </summary>
		IObsersableCollection IKeyFrameAnimation.Keyframes { get { return KeyFrames; } set { KeyFrames = (InputKeyFrameCollection)value; } }
		public InputKeyFrameCollection KeyFrames
		{
			get { return _keyFrames; }
			set { if (value == null) throw new ArgumentNullException("value"); Set(ref _keyFrames, value); }
		}
		private InputKeyFrameCollection _keyFrames = new InputKeyFrameCollection();


		public int OrderIndex { get; set; }

		protected override InputConnector GetCurrentValueCore(InputConnector defaultOriginValue, AnimationClock animationClock)
		{
			if (KeyFrames == null || (KeyFrames != null && KeyFrames.Count == 0))
				return defaultOriginValue;


			var currentTime = animationClock.CurrentTime;
			var keyFramesCount = KeyFrames.Count;


			var sortedKeyFrames = KeyFrames.OrderBy(k => k.KeyTime).ToList();
			var keyFramesCountMinusOne = keyFramesCount - 1;
			var i = 0;
			for (; i < keyFramesCount; i++)
			{
				if (currentTime <= sortedKeyFrames[i].KeyTime)
				{
					break;
				}
			}
			// Where several frames share the current time exactly, steps forward to the last of
			// them; the stable OrderBy makes that the last in collection order.
			for (; i < keyFramesCountMinusOne && currentTime == sortedKeyFrames[i + 1].KeyTime; i++) { }


			if (i == keyFramesCount)
				return sortedKeyFrames[keyFramesCountMinusOne].Value;

			if (currentTime == sortedKeyFrames[i].KeyTime)
				return sortedKeyFrames[i].Value;



			InputConnector baseValue;
			double progress;

			// Example: frames at 1000 ms and 3000 ms, time 2000 ms gives i = 1 and progress 0.5; a
			// discrete frame then still returns the previous frame's value.
			if (i == 0)
			{
				baseValue = defaultOriginValue;
				progress = currentTime.TotalMilliseconds / sortedKeyFrames[0].KeyTime.TotalMilliseconds;
			}
			else
			{
				var previousI = i - 1;
				var previousKeyTime = sortedKeyFrames[previousI].KeyTime;
				baseValue = sortedKeyFrames[previousI].Value;
				var normalizedCurrentTime = currentTime - previousKeyTime;
				var normalizedMaximumTime = sortedKeyFrames[i].KeyTime - previousKeyTime;
				progress = normalizedCurrentTime.TotalMilliseconds / normalizedMaximumTime.TotalMilliseconds;
			}

			return sortedKeyFrames[i].InterpolateValue(baseValue, progress);
		}
	}
}

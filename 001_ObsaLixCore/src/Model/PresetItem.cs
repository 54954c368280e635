/*
 * PresetItem wraps a Storyboard as a preset entry. It copies the number and canvas name from the
 * storyboard, and Name reads and writes through the storyboard itself. Duration is a single time
 * that every flattened key frame of the storyboard is set to.
 */
using System;
using System.Linq;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model.Animations;

namespace ObsaLix.Core.Model
{
	public class PresetItem : MvxModel
	{
		public static readonly int MaxNameLength = 19;

        private double _duration;
        /// <summary>
        /// The state is -1 until one is assigned.
        /// </summary>
        private int _currentState = -1;

		public PresetItem(Storyboard storyboard)
		{
			StoryBoard = storyboard;
			Name = StoryBoard.Name;
			Number = StoryBoard.Number;
			Canvas = StoryBoard.Canvas.FullName;
			// With key frames at 500 ms and 1200 ms, Duration becomes 1200, and with none it
			// becomes 0. This runs the Duration setter, so every key frame is then moved to 1200
			// ms.
			Duration = StoryBoard.FlattenedIKeyFrames.Any() ? StoryBoard.FlattenedIKeyFrames.Max(k => k.KeyTime.TotalMilliseconds) : 0;
		}

		public Storyboard StoryBoard { get; private set; }

		public int Number {
			get { return (int)GetValue("Number"); }
			set { SetValue(value, "Number"); }
		}

		public string Name {
			get { return StoryBoard.Name; }
			set { StoryBoard.Name = value; RaisePropertyChanged("Name"); }
		}

		public string Canvas {
			get { return (string)GetValue("Canvas"); }
			set { SetValue(value, "Canvas"); }
		}

		public double Duration {
			get { return _duration; }
			set {
				// Each key frame gets the same time, so the spacing between frames is not kept.
				foreach (var key in StoryBoard.FlattenedIKeyFrames) {
					key.KeyTime = TimeSpan.FromMilliseconds(value);
				}
				_duration = value;
				RaisePropertyChanged("Duration");
			}
		}
        
        public int CurrentState {
            get { return _currentState; }
            set { _currentState = value; RaisePropertyChanged("CurrentState"); }
        }

        public void Clear()
        {
            StoryBoard.Clear();
            // This runs after the storyboard is cleared, so it resets the stored duration and
            // raises the change.
            Duration = 0;
        }

        public override string ToString()
        {
            return string.Format("{0} {1} {2} {3}", Number, Name, CurrentState, Canvas);
        }
    }
}

using System.Linq;

namespace ObsaLix.Core.Model
{
	/// <summary>
	/// What the user has selected in a configuration, shared by the wall editor and the dashboards.
	/// Video wall n (from 0) shows canvas n+1, so the selected canvas follows the selected wall.
	/// </summary>
	public class SelectionState : MvxModel
	{
		private int _selectedVideoWallIndex;

		public int SelectedVideoWallIndex
		{
			get { return _selectedVideoWallIndex; }
			set
			{
				if (Set(ref _selectedVideoWallIndex, value))
					RaisePropertyChanged(nameof(SelectedCanvas));
			}
		}

		public Canvas SelectedCanvas => Configuration.Canvases.ElementAtOrDefault(SelectedVideoWallIndex);
	}
}

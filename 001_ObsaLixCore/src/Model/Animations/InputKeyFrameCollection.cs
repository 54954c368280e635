/*
 * Observable list of InputConnector key frames, exposed through IObsersableCollection.
 */
using System.Collections.ObjectModel;

namespace ObsaLix.Core.Model.Animations
{
	public class InputKeyFrameCollection : ObservableCollection<InputKeyFrame>, IObsersableCollection
	{
	}
}

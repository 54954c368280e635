/*
 * Observable list of int key frames, exposed through IObsersableCollection.
 */
using System.Collections.ObjectModel;

namespace ObsaLix.Core.Model.Animations
{
	public class Int32KeyFrameCollection : ObservableCollection<Int32KeyFrame>, IObsersableCollection
	{
	}
}

/*
 * Observable list of color key frames, exposed through IObsersableCollection.
 */
using System.Collections.ObjectModel;

namespace ObsaLix.Core.Model.Animations
{
	public class PortableColorKeyFrameCollection : ObservableCollection<PortableColorKeyFrame>, IObsersableCollection
	{
	}
}

/*
 * Observable list of enum key frames, exposed through IObsersableCollection.
 */
using System.Collections.ObjectModel;

namespace ObsaLix.Core.Model.Animations
{
	public class EnumKeyFrameCollection : ObservableCollection<EnumKeyFrame>, IObsersableCollection
	{
	}
}

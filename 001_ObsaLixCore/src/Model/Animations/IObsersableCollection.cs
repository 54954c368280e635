using System.Collections;
using System.Collections.Specialized;

namespace ObsaLix.Core.Model.Animations
{
    /// <summary>
    /// The key frames of an animation, whatever their type: an observable list (the key frame collections
    /// get it from ObservableCollection).
    /// </summary>
    public interface IObsersableCollection : IList, INotifyCollectionChanged
    {
    }
}

using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ObsaLix.Core.Model
{
	/// <summary>
	/// Forwards PropertyChanged from every item as ItemPropertyChanged, and keeps a
	/// change-sensitive hash of the contents.
	/// </summary>
	public class ObservableNotifiableCollection<T> : ObservableCollection<T>
		where T : INotifyPropertyChanged
	{
		private int hashCodeSeed;
		private int? savedCollectionHashCode;

		public event ItemPropertyChangedEventHandler ItemPropertyChanged;

		protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs args)
		{
			base.OnCollectionChanged(args);
			if (args.NewItems != null) {
				// The seed rises with every add or remove event. Adding and then removing an item
				// therefore yields a different hash than before, even with the same contents.
				hashCodeSeed++;
				// Items are subscribed as they enter and unsubscribed as they leave, so removed
				// items stop raising ItemPropertyChanged.
				foreach (INotifyPropertyChanged item in args.NewItems) {
					item.PropertyChanged += OnItemPropertyChanged;
				}
			}
			if (args.OldItems != null) {
				hashCodeSeed++;
				foreach (INotifyPropertyChanged item in args.OldItems) {
					item.PropertyChanged -= OnItemPropertyChanged;
				}
			}
		}

		private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs args)
		{
			if (ItemPropertyChanged != null)
				ItemPropertyChanged(this, new ItemPropertyChangedEventArgs(sender, args.PropertyName));
		}

		public int GetCollectionHashCode()
		{
			int hashCode = hashCodeSeed;
			foreach (var item in this) {
				// The sum wraps on overflow instead of throwing, because unchecked arithmetic is
				// the default.
				hashCode += item.GetHashCode();
			}
			return hashCode;
		}

		public void SaveCollectionHashCode()
		{
			savedCollectionHashCode = GetCollectionHashCode();
		}

		public int GetSavedCollectionHashCode()
		{
			// If nothing was saved yet, this returns the current hash, so a comparison against it
			// reports no change.
			return (savedCollectionHashCode.HasValue ? savedCollectionHashCode.Value : GetCollectionHashCode());
		}

		/// <summary>
		/// Raises one CollectionChanged per item. A null sequence does nothing.
		/// </summary>
		public void AddRange(IEnumerable<T> items)
		{
			if (items != null) {
				foreach (T item in items) {
					base.Add(item);
				}
			}
		}

	}
}

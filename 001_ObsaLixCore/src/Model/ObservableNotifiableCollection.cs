using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using ObsaLix.Core.Devices;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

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

		protected override void ClearItems()
		{
			foreach (INotifyPropertyChanged item in this) {
				item.PropertyChanged -= OnItemPropertyChanged;
			}
			base.ClearItems();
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

	/// <summary>
	/// A collection whose contents follow undo and redo like a model's values: each edit made while its
	/// configuration captures undo history is filed under the configuration's revision. Subclasses keep
	/// back-references in step through OnInsertItem and OnRemoveItem, which Clear calls for every item.
	/// </summary>
	public class VersionedObservableNotifiableCollection<T> : ObservableNotifiableCollection<T>
		where T : INotifyPropertyChanged
	{
		private readonly Dictionary<int, List<T>> _history = new Dictionary<int, List<T>> { { 0, new List<T>() } };
		private int _revision;
		private IMvxMessenger _messenger;
		private RevisionSubscriptions _revisionSubscriptions;

		public CORIOmaster Configuration { get; set; }

		[MvxInject]
		public IMvxMessenger Messenger
		{
			get { return _messenger; }
			set
			{
				_messenger = value;
				_revisionSubscriptions = new RevisionSubscriptions(value, () => Configuration, MoveToRevision, ClearRedo);
			}
		}

		protected virtual void OnInsertItem(int index, T item)
		{
		}

		protected virtual void OnRemoveItem(int index)
		{
		}

		protected override void InsertItem(int index, T item)
		{
			OnInsertItem(index, item);
			base.InsertItem(index, item);
			Track();
		}

		protected override void RemoveItem(int index)
		{
			OnRemoveItem(index);
			base.RemoveItem(index);
			Track();
		}

		protected override void ClearItems()
		{
			for (int i = Count - 1; i >= 0; i--) {
				OnRemoveItem(i);
			}
			base.ClearItems();
			Track();
		}

		/// <summary>
		/// Files the contents under the configuration's revision when the edit is undoable, otherwise
		/// under the revision shown.
		/// </summary>
		private void Track()
		{
			if (Configuration != null && Configuration.IsCapturingUndoHistory && Configuration.Revision > 0) {
				_revision = Configuration.Revision;
				Configuration.PokeAsync();
			}
			_history[_revision] = this.ToList();
		}

		/// <summary>
		/// Puts back the contents filed under the highest revision not above the given one. Undo and redo
		/// run with capturing off, so the restoring edits are not filed as new ones.
		/// </summary>
		private void MoveToRevision(int revision)
		{
			_revision = _history.Keys.Where(k => k <= revision).Max();
			var contents = _history[_revision];
			if (contents.SequenceEqual(this)) return;
			Clear();
			AddRange(contents);
		}

		private void ClearRedo()
		{
			foreach (var key in _history.Keys.Where(k => k > _revision).ToList()) {
				_history.Remove(key);
			}
		}
	}
}

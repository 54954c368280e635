using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using ObsaLix.Core.Devices;
using ObsaLix.Core.MVVM;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Base of the project's models (the name is the project's own, not an MvvmCross type). Each value set
    /// through SetValue lives in a BackingStoreItem that keeps its default, original (last accepted) and
    /// current value, the current one per undo revision. A change raises PropertyChanged and publishes a
    /// PropertyChangedMessage. Undo, redo and accept-all reach the model as messages from its Configuration.
    /// </summary>
    public abstract class MvxModel : MvxNotifyPropertyChanged, INotifyDataErrorInfo
    {
        private readonly BackingStoreItemCollection _store = new BackingStoreItemCollection();
        private IMvxMessenger _messenger;
        private RevisionSubscriptions _revisionSubscriptions;
        private MvxSubscriptionToken _acceptChangesToken;

        /// <summary>
        /// The configuration this model belongs to; its Operation selects which value GetValue and SetValue
        /// use, and its Revision files undoable edits.
        /// </summary>
        [XmlIgnore]
        public CORIOmaster Configuration { get; set; }

        [MvxInject]
        [XmlIgnore]
        public IMvxMessenger Messenger
        {
            get { return _messenger; }
            set
            {
                _messenger = value;
                _revisionSubscriptions = new RevisionSubscriptions(value, () => Configuration, MoveToRevision, ClearRedo);
                _acceptChangesToken = value.Subscribe<ConfigurationAcceptChangesMesssage>(m => { if (m.Sender == Configuration) AcceptChanges(); });
            }
        }

        private Operation CurrentOperation => Configuration?.Operation ?? Operation.BaseValue;

        #region Values

        public object GetValue([CallerMemberName] string propertyName = null)
        {
            return GetValue(propertyName, CurrentOperation);
        }

        public object GetValue(string propertyName, Operation operation)
        {
            return Item(propertyName, null).GetValue(operation);
        }

        /// <summary>
        /// Stores the value for the given operation (by default the configuration's, or DefaultValue when
        /// defaultValue is set) and returns whether it changed. A changed base value of a configuration that
        /// captures undo history is filed under the configuration's revision, unless preventUndoAction is set.
        /// </summary>
        public bool SetValue<T>(T value, [CallerMemberName] string propertyName = null, Operation? operation = null, bool preventUndoAction = false, bool defaultValue = false)
        {
            var op = operation ?? (defaultValue ? Operation.DefaultValue : CurrentOperation);
            var item = Item(propertyName, typeof(T));
            var changed = !Equals(item.GetValue(op), value);
            // A default is always written, as it also resets the other values.
            if (!changed && op != Operation.DefaultValue)
                return false;

            var capture = op == Operation.BaseValue && !preventUndoAction
                && Configuration != null && Configuration.IsCapturingUndoHistory && Configuration.Revision > 0;
            if (capture)
                item.Revision = Configuration.Revision;
            item.SetValue(value, op);
            if (capture)
                Configuration.PokeAsync();

            if (changed)
                OnValueChanged(propertyName, value);
            return changed;
        }

        public bool SetValueNoTrackUndo<T>(T value, [CallerMemberName] string propertyName = null)
        {
            return SetValue(value, propertyName, preventUndoAction: true);
        }

        /// <summary>
        /// For values kept in a field rather than in the store: no change tracking, no undo, no message.
        /// </summary>
        protected bool Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            return SetProperty(ref field, value, propertyName);
        }

        /// <summary>
        /// An unset value reads as the default of the property's type, so getters can unbox it.
        /// </summary>
        private BackingStoreItem Item(string propertyName, Type valueType)
        {
            if (!_store.TryGetValue(propertyName, out var item))
            {
                var pi = GetType().GetRuntimeProperties().FirstOrDefault(p => p.Name == propertyName);
                var type = pi?.PropertyType ?? valueType ?? typeof(object);
                item = new BackingStoreItem { PropertyInfo = pi, PropertyType = type, TypeInfo = type.GetTypeInfo() };
                item.SetValue(item.TypeInfo.IsValueType ? Activator.CreateInstance(type) : null, Operation.DefaultValue);
                _store.Add(propertyName, item);
            }
            return item;
        }

        private void OnValueChanged(string propertyName, object value)
        {
            RaisePropertyChanged(propertyName);
            Messenger?.Publish(new PropertyChangedMessage(this, propertyName, value, Configuration?.IsAnimating ?? false));
        }

        #endregion

        #region Change tracking

        public virtual bool HasChanges()
        {
            return _store.Values.Any(i => i.HasChanged);
        }

        public bool HasChanged(string propertyName)
        {
            return _store.TryGetValue(propertyName, out var item) && item.HasChanged;
        }

        public virtual void AcceptChanges()
        {
            foreach (var name in _store.Where(e => e.Value.HasChanged).Select(e => e.Key).ToList())
                AcceptChange(name);
        }

        public void AcceptChange(string propertyName)
        {
            if (_store.TryGetValue(propertyName, out var item))
                AcceptChange(propertyName, item.BaseValue);
        }

        /// <summary>
        /// The given value (for example the one just sent to the device) becomes the original value.
        /// </summary>
        public void AcceptChange(string propertyName, object value)
        {
            if (!_store.TryGetValue(propertyName, out var item))
                return;
            item.OriginalValue = value;
            Messenger?.Publish(new PropertyAcceptedChangeMessage(this, propertyName));
        }

        /// <summary>
        /// Without a name, every stored value except those marked [DoNotResetProperty].
        /// </summary>
        public void RevertToDefaults(string propertyName = null)
        {
            foreach (var entry in Entries(propertyName))
            {
                if (propertyName != null || entry.Value.PropertyInfo?.GetCustomAttribute<DoNotResetPropertyAttribute>() == null)
                    SetValue(entry.Value.DefaultValue, entry.Key);
            }
        }

        public void RevertToOriginals(string propertyName = null)
        {
            foreach (var entry in Entries(propertyName))
                SetValue(entry.Value.OriginalValue, entry.Key);
        }

        private List<KeyValuePair<string, BackingStoreItem>> Entries(string propertyName)
        {
            return _store.Where(e => propertyName == null || e.Key == propertyName).ToList();
        }

        #endregion

        #region Undo revisions

        /// <summary>
        /// Shows every value as it was at the given revision: the one filed under the highest revision
        /// not above it.
        /// </summary>
        public virtual void MoveToRevision(int revision)
        {
            foreach (var entry in _store.ToList())
            {
                var item = entry.Value;
                var before = item.BaseValue;
                item.Revision = item.BaseValueHistory.Keys.Where(k => k <= revision).Max();
                item.AnimationValue = item.BaseValue;
                if (!Equals(before, item.BaseValue))
                    OnValueChanged(entry.Key, item.BaseValue);
            }
        }

        /// <summary>
        /// Drops the values filed above the revision each value shows.
        /// </summary>
        public virtual void ClearRedo()
        {
            foreach (var item in _store.Values)
                item.ClearRedo();
        }

        #endregion

        #region INotifyDataErrorInfo

        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public bool HasErrors => _errors.Count > 0;

        public IEnumerable GetErrors(string propertyName)
        {
            return propertyName != null && _errors.TryGetValue(propertyName, out var errors) ? errors : null;
        }

        protected void AddError(string error, [CallerMemberName] string propertyName = "")
        {
            _errors[propertyName] = new List<string> { error };
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        protected void RemoveError([CallerMemberName] string propertyName = "")
        {
            if (_errors.Remove(propertyName))
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }

        #endregion
    }

    /// <summary>
    /// Subscribes an undoable object to the undo, redo and clear-redo messages of its configuration. The
    /// tokens are kept here, so the subscriptions live as long as the object.
    /// </summary>
    internal class RevisionSubscriptions
    {
        private readonly MvxSubscriptionToken _undo;
        private readonly MvxSubscriptionToken _redo;
        private readonly MvxSubscriptionToken _clearRedo;

        /// <summary>
        /// Both messages name the revision to show: undo the one stepped back to, redo the current one,
        /// whose undone values come back.
        /// </summary>
        public RevisionSubscriptions(IMvxMessenger messenger, Func<CORIOmaster> configuration, Action<int> moveToRevision, Action clearRedo)
        {
            _undo = messenger.Subscribe<UndoMesssage>(m => { if (m.Sender == configuration()) moveToRevision(m.Revision); });
            _redo = messenger.Subscribe<RedoMesssage>(m => { if (m.Sender == configuration()) moveToRevision(m.Revision); });
            _clearRedo = messenger.Subscribe<ClearRedoMesssage>(m => { if (m.Sender == configuration()) clearRedo(); });
        }
    }
}

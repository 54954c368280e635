/*
 * Edits a copy of one queue item's settings. Start loads the item's values into bindable
 * properties, the view changes them, and Update writes them back before completing, while Cancel
 * leaves the item untouched. Start also subscribes to property-change messages so that the edit
 * lock in CanEditCurrentItem follows the queue's playback, and disposal releases that
 * subscription.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using System;

namespace ObsaLix.Core.ViewModels.Dialogs {
    using ObsaLix.Core.Model.Playlists;

    public class EditQueueItemDialogViewModel : BaseDialogViewModel<EditQueueItemDialogButtons> {

        #region - Public Properties -

        public IActiveQueueItem ActiveQueueItem { get; set; }

        public ActiveQueue ActiveQueue { get; set; }

        public string ItemPath {
            get { return _itemPath; }
            set {
                _itemPath = value;
                RaisePropertyChanged(() => ItemPath);
            }
        }

        public TimeSpan ItemDuration {
            get { return _itemDuration; }
            set {
                _itemDuration = value;
                RaisePropertyChanged(() => ItemDuration);
            }
        }

        /// <summary>
        /// Fixed upper value of 23:59:59 offered to the view for the duration.
        /// </summary>
        public TimeSpan MaxTime {
            get { return new TimeSpan(23, 59, 59); }
        }

        /// <summary>
        /// Two-way view of ItemRetries as a flag: true stores 1 and false stores 0, and a stored
        /// count of 2 reads back as false.
        /// </summary>
        public bool ItemShouldRetry {
            get { return ItemRetries == 1; }
            set { ItemRetries = value ? 1 : 0; }
        }

        public int ItemRetries {
            get { return _itemRetries; }
            set {
                _itemRetries = value;
                RaisePropertyChanged(() => ItemRetries);
                RaisePropertyChanged(() => ItemShouldRetry);
            }
        }

        public bool ItemLowLatencyEnabled {
            get { return _itemLowLatencyEnabled; }
            set {
                _itemLowLatencyEnabled = value;
                RaisePropertyChanged(() => ItemLowLatencyEnabled);
            }
        }

        /// <summary>
        /// Checkbox-style view of ItemProtocol. True selects RTSPMulticast and false always resets
        /// to Auto, so clearing it while any other protocol is set also ends at Auto.
        /// </summary>
        public bool UseMulticastProtocol {
            get { return ItemProtocol == ActiveQueueItemProtocol.RTSPMulticast; }
            set { ItemProtocol = value ? ActiveQueueItemProtocol.RTSPMulticast : ActiveQueueItemProtocol.Auto; }
        }

        public ActiveQueueItemProtocol ItemProtocol {
            get { return _itemProtocol; }
            set {
                _itemProtocol = value;
                RaisePropertyChanged(() => ItemProtocol);
                RaisePropertyChanged(() => ItemShouldRetry);
            }
        }

        /// <summary>
        /// Editable when there is no queue, when the queue is idle, or when this item is not the
        /// one at CurrentIndex. For example, a playing queue at CurrentIndex 2 locks item 2 but not
        /// item 3. ActiveQueueItem must be set whenever ActiveQueue is.
        /// </summary>
        public bool CanEditCurrentItem {
            get { return ActiveQueue == null ? true : ActiveQueue.Status == PlayerStatus.Idle || ActiveQueueItem.Index != ActiveQueue.CurrentIndex; }
        }

        #endregion

        #region - Public Overridden Methods -

        /// <summary>
        /// ActiveQueueItem must be assigned before Start, since each edited value is copied from it
        /// here.
        /// </summary>
        public override void Start() {
            base.Start();
            _propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
            ItemDuration = TimeSpan.FromSeconds(ActiveQueueItem.Duration);
            ItemPath = ActiveQueueItem.Path;
            ItemRetries = ActiveQueueItem.Retries;
            ItemProtocol = ActiveQueueItem.Protocol;
            ItemLowLatencyEnabled = ActiveQueueItem.LowLatencyEnabled;
            Title = "Properties [" + ActiveQueueItem.Name + "]";
            Settings.AffirmativeButtonText = "Update Item";
        }


        /// <summary>
        /// Any message triggers a full refresh, and the explicit CanEditCurrentItem raise covers
        /// the queue's own CurrentIndex change.
        /// </summary>
        private async void DoPropertyChangedMessage(PropertyChangedMessage obj) {
            if (obj.Sender == ActiveQueue && obj.PropertyName == nameof(ActiveQueue.CurrentIndex)) {
                RaisePropertyChanged(() => CanEditCurrentItem);
            }
            RaiseAllPropertiesChanged();
        }

        protected override void OnDisposeManaged() {
            base.OnDisposeManaged();
            // Unsubscribing with the stored token stops messages from reaching a disposed view
            // model.
            Messenger?.Unsubscribe<PropertyChangedMessage>(_propertyChangedMessageToken);
        }

        #endregion

        #region - Public Commands -

        [MvxCommand("Update")]
        public void Update() {
            // The cast truncates fractional seconds, so 90.7 seconds are stored as 90. The path is
            // shown and reported but is not written back to the item.
            ActiveQueueItem.Duration = (long)ItemDuration.TotalSeconds;
            ActiveQueueItem.Retries = ItemRetries;
            ActiveQueueItem.Protocol = ItemProtocol;
            ActiveQueueItem.LowLatencyEnabled = ItemLowLatencyEnabled;
            UsageReporting.ReportUsage("EditQueueItemDialog_Update", $"{ItemPath} {ItemDuration.TotalSeconds} {ItemRetries} {ItemProtocol}");
            Completed(EditQueueItemDialogButtons.Update);
        }

        [MvxCommand("Cancel")]
        public void Cancel() {
            UsageReporting.ReportUsage("EditQueueItemDialog_Cancel", "");
            Completed(EditQueueItemDialogButtons.Cancel);
        }

        #endregion

        #region - Private Fields -

        string _itemPath;
        TimeSpan _itemDuration;
        int _itemRetries;
        bool _itemLowLatencyEnabled;
        ActiveQueueItemProtocol _itemProtocol;
        private MvxSubscriptionToken _propertyChangedMessageToken;

        #endregion

    }

}

/*
 * Manages the media player module of one input channel's card. Create must set Channel before
 * Start, since Start and every handler read Channel.Card. Start pauses the monitoring controller,
 * hooks the automatic-logout event and subscribes to five messenger messages. The status,
 * transfer-progress and transfer-finished handlers ignore messages for other cards and refresh the
 * derived status properties. The browser and queue child view models are created once the card
 * reports READY. OnNavigatingFrom drops every subscription and disposes the children, while Close
 * resumes monitoring and completes the dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class ManagePlaylistsDialogViewModel : BaseDialogViewModel<ManagePlaylistDialogButtons>
    {
        private string _moduleStatus;
        private UpdateTransferResult _updateTransferResult;
        private bool _showPlaylistDetails;
        private MvxSubscriptionToken _isDragStartedChangedMessageToken;
        private MvxSubscriptionToken _moduleStatusUpdateMessageToken;
        private MvxSubscriptionToken _moduleUpdateTransferProgressMessageToken;
        private MvxSubscriptionToken _moduleUpdateTransferFinishedMessageToken;
        private MvxSubscriptionToken _playlistShowDetailsMessageToken;

        public Media4KInputConnector Channel { get; private set; }
        public MediaBrowserViewModel MediaBrowser { get; private set; }
        public ActiveQueueViewModel ActiveQueueViewModel { get; private set; }
        /// <summary>
        /// Message, ModuleHasError and IsModuleReady read the card directly and raise no
        /// notifications of their own, so OnModuleStatusChanged raises them whenever the card's
        /// status changes.
        /// </summary>
        public string Message => Channel.Card.StatusMessage;

        public string ModuleStatus
        {
            get => _moduleStatus;
            set
            {
                _moduleStatus = value;
                RaisePropertyChanged(() => ModuleStatus);
            }
        }

        public UpdateTransferResult UpdateTransferResult
        {
            get => _updateTransferResult;
            set
            {
                _updateTransferResult = value;
                RaisePropertyChanged(() => UpdateTransferResult);
            }
        }

        /// <summary>
        /// Formats the last transfer result, e.g. "Reason: " followed by the result's text, and is
        /// re-notified when a transfer finishes.
        /// </summary>
        public string ModuleUpdateFailedMessage => $"Reason: {UpdateTransferResult}";
        public bool ModuleHasError => Channel.Card.ModuleHasError;
        public bool IsModuleReady => Channel.Card.IsModuleReady;

        /// <summary>
        /// True only while the card is UPDATEFAILED and the last reported transfer result is
        /// anything other than UpdateComplete.
        /// </summary>
        public bool ModuleUpdateFailed
        {
            get { return (Channel.Card.Status == Model.ModuleStatus.UPDATEFAILED && UpdateTransferResult != UpdateTransferResult.UpdateComplete); }
        }

        public bool ShowPlaylistDetails
        {
            get => _showPlaylistDetails;
            set
            {
                _showPlaylistDetails = value;
                RaisePropertyChanged(() => ShowPlaylistDetails);
            }
        }

        /// <summary>
        /// Controls the list of items in the Playlist Manager's queue
        /// </summary>
        public ObservableCollection<IActiveQueueItem> Items { get; } = new ObservableCollection<IActiveQueueItem>();

        /// <summary>
        /// Only the affirmative button is labelled here; the title depends on the channel and is
        /// set in Create.
        /// </summary>
        public ManagePlaylistsDialogViewModel()
        {
            // Use the "Close" heading for the dialog button
            Settings.AffirmativeButtonText = "Close";
        }

        /// <summary>
        /// Must run before Start. For example, an alias "A1" and a full name "Input 1" give the
        /// title "Manage Media Player for A1 (Input 1)".
        /// </summary>
        public void Create(Media4KInputConnector channel)
        {
            Channel = channel;

            Title = $"Manage Media Player for {Channel.Alias} ({Channel.FullName})";
            ShowHelp = true;
            HelpPagePath = "ObsaLix_Help\\Content\\Topics\\ObsaLix\\use-it\\CORIOg-media-streams.htm";
        }

        /// <summary>
        /// The monitoring controller is paused here and resumed only by Close. If the card isn't
        /// READY yet, StartComponents creates nothing and the children stay null until a READY
        /// status message arrives.
        /// </summary>
        public override void Start()
        {
            DeviceManagerService.DeviceContext.Device.Controllers.Get<IMonitoringChannelController>()?.Pause();
            DeviceManagerService.DeviceContext.Device.AutomaticLogoutDetected += Device_AutomaticLogoutDetected;

            StartComponents();

            ModuleStatus = $"{Channel.Card.Status}...";
            ShowPlaylistDetails = true;
            _isDragStartedChangedMessageToken = Messenger.Subscribe<DragStartedChangedMessage>(OnDragStartedChanged);
            _moduleStatusUpdateMessageToken = Messenger.Subscribe<ModuleStatusUpdateMessage>(OnModuleStatusChanged);
            _moduleUpdateTransferProgressMessageToken = Messenger.Subscribe<ModuleUpdateTransferProgressMessage>(OnModuleUpdateTransferProgressChanged);
            _moduleUpdateTransferFinishedMessageToken = Messenger.Subscribe<ModuleUpdateTransferFinishedMessage>(OnModuleUpdateTransferFinishedChanged);
            _playlistShowDetailsMessageToken = Messenger.Subscribe<PlaylistShowDetailsMessage>(OnPlaylistShowDetails);
        }

        /// <summary>
        /// An automatic logout on the device closes the dialog through the same path as the Close
        /// command.
        /// </summary>
        private void Device_AutomaticLogoutDetected(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The ?? checks keep existing children, so repeated READY messages don't create them
        /// twice. RaiseAllPropertiesChanged then refreshes bindings to the newly assigned
        /// MediaBrowser and ActiveQueueViewModel.
        /// </summary>
        private void StartComponents()
        {
            if (Channel.Card.Status == Model.ModuleStatus.READY)
            {
                MediaBrowser = MediaBrowser ?? ObjectCreator.CreateAndStart<MediaBrowserViewModel>(new { Channel });
                ActiveQueueViewModel = ActiveQueueViewModel ?? ObjectCreator.CreateAndStart<ActiveQueueViewModel>(new { Channel });

                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>
        /// Drop targets appear only while a drag is running, its sender's type is supported and the
        /// queue can take more items. When a drag ends, &amp;&amp; stops at the first false, so the
        /// other two checks aren't queried.
        /// </summary>
        private void OnDragStartedChanged(DragStartedChangedMessage obj)
        {
            ActiveQueueViewModel.ShowDropTagets = obj.IsDragStarted
                && ActiveQueueViewModel.CanSupportDrop(obj.Sender.GetType())
                && ActiveQueueViewModel.CanInsertItems;
            IsDragStarted = obj.IsDragStarted;
        }

        private void OnModuleStatusChanged(ModuleStatusUpdateMessage obj)
        {
            if (obj.Card != Channel.Card)
            {
                return;
            }

            RaisePropertyChanged(() => IsModuleReady);
            RaisePropertyChanged(() => ModuleHasError);
            RaisePropertyChanged(() => ModuleUpdateFailed);
            RaisePropertyChanged(() => Message);

            ModuleStatus = $"{Channel.Card.Status}...";

            // StartComponents runs only when the new status is READY.
            if ((obj.NewStatus != Model.ModuleStatus.BUSY) && (obj.NewStatus == Model.ModuleStatus.READY))
            {
                StartComponents();
            }
        }

        /// <summary>
        /// The percentage is appended only while the card is UPDATING. For example, 42 percent
        /// gives ModuleStatus "UPDATING...42%", and progress arriving in any other status is
        /// ignored.
        /// </summary>
        private void OnModuleUpdateTransferProgressChanged(ModuleUpdateTransferProgressMessage obj)
        {
            if (obj.Card != Channel.Card)
            {
                return;
            }

            if (Channel.Card.Status == Model.ModuleStatus.UPDATING)
            {
                ModuleStatus = $"{Channel.Card.Status}...{obj.PercentComplete}%";
            }
        }

        /// <summary>
        /// The UpdateTransferResult setter notifies only itself, so the two properties derived from
        /// it are raised here.
        /// </summary>
        private void OnModuleUpdateTransferFinishedChanged(ModuleUpdateTransferFinishedMessage obj)
        {
            if (obj.Card != Channel.Card)
            {
                return;
            }

            UpdateTransferResult = obj.UpdateTransferResult;

            RaisePropertyChanged(() => ModuleUpdateFailed);
            RaisePropertyChanged(() => ModuleUpdateFailedMessage);
        }

        private void OnPlaylistShowDetails(PlaylistShowDetailsMessage obj)
        {
            ShowPlaylistDetails = true;
        }

        /// <summary>
        /// Each token is released and the logout event detached so that no handler runs against
        /// this dialog after it is left.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            Messenger.Unsubscribe<DragStartedChangedMessage>(_isDragStartedChangedMessageToken);
            Messenger.Unsubscribe<ModuleStatusUpdateMessage>(_moduleStatusUpdateMessageToken);
            Messenger.Unsubscribe<ModuleUpdateTransferProgressMessage>(_moduleUpdateTransferProgressMessageToken);
            Messenger.Unsubscribe<ModuleUpdateTransferFinishedMessage>(_moduleUpdateTransferFinishedMessageToken);
            Messenger.Unsubscribe<PlaylistShowDetailsMessage>(_playlistShowDetailsMessageToken);
            DeviceManagerService.DeviceContext.Device.AutomaticLogoutDetected -= Device_AutomaticLogoutDetected;

            // MediaBrowser gets NavigatingFrom before it is disposed. Both children are set to
            // null so that a later StartComponents would build new ones.
            ActiveQueueViewModel?.Dispose();
            ActiveQueueViewModel = null;
            MediaBrowser?.NavigatingFrom();
            MediaBrowser?.Dispose();
            MediaBrowser = null;

            base.OnNavigatingFrom();
        }

        #region view properties

        private bool _isDragStarted;
        public bool IsDragStarted
        {
            get => _isDragStarted;
            set
            {
                _isDragStarted = value;
                RaisePropertyChanged(() => IsDragStarted);
            }
        }
        #endregion view properties

        #region command

        /// <summary>
        /// Resumes the monitoring paused in Start before completing the dialog. The logout handler
        /// and RestartDevice also use this path.
        /// </summary>
        [MvxCommand("Close")]
        public void Close()
        {
            UsageReporting.ReportUsage("ManagePlaylistDialog_Close", Channel.FullName ?? "");
            DeviceManagerService.DeviceContext.Device.Controllers.Get<IMonitoringChannelController>()?.Resume();
            Completed(ManagePlaylistDialogButtons.Close);
        }

        /// <summary>
        /// Reboots only the media module and leaves the dialog open, so the status and transfer
        /// messages go on updating it.
        /// </summary>
        [MvxCommand("RebootModule")]
        public async Task RebootModule()
        {
            UsageReporting.ReportUsage("ManagePlaylistDialog_RebootModule", Channel.FullName ?? "");

            // Reboot the media module
            await DeviceManagerService.RebootModuleAsync(Channel.Card);
        }

        /// <summary>
        /// The dialog closes after the unit restart call returns.
        /// </summary>
        [MvxCommand("RestartDevice")]
        public async Task RestartDevice()
        {
            UsageReporting.ReportUsage("ManagePlaylistDialog_RestartDevice", Channel.FullName ?? "");

            await DeviceManagerService.RestartUnit();
            Close();
        }

        #endregion command
    }
}

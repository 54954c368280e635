/*
 * Hosts the IP stream settings page by wrapping an IP stream media provider view model built in
 * Start. Start creates a content provider from the device context, a new Media4K input connector,
 * the encoder service and the current configuration. It then creates and starts the provider view
 * model and forwards that model's property changes. Navigation events are passed on to the inner
 * view model, and the remove-all command asks for confirmation before clearing streams in both the
 * provider and the device manager's saved list.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class IPStreamConfigurationViewModel : BaseSettingsPageViewModel
    {
        public void Create()
        {
        }

        public override void Start()
        {
            var iPStreamContentProvider = ObjectCreator.Create<IPStreamContentProvider>(new { deviceContext = DeviceManagerService.DeviceContext, inputConnector = new Media4KInputConnector(), encoder100Service = Encoder100Service, device = ConfigurationService.Configuration });
            IPStreamsMediaProviderViewModel = ObjectCreator.CreateAndStart<IPStreamsMediaProviderViewModel>(new { contentProvider = iPStreamContentProvider });

            IPStreamsMediaProviderViewModel.PropertyChanged += IPStreamsMediaProviderViewModel_PropertyChanged;

            base.Start();
        }

        /// <summary>
        /// Relays only the inner properties this page mirrors, and ignores any other name. An empty
        /// name means every property changed, so it is relayed as a refresh of all properties here.
        /// </summary>
        private void IPStreamsMediaProviderViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(IPStreamsMediaProviderViewModel.IsRootEmpty):
                    RaisePropertyChanged(nameof(IsRootEmpty));
                    break;
                case nameof(IPStreamsMediaProviderViewModel.IsDiscoveredItemsEmpty):
                    RaisePropertyChanged(nameof(IsDiscoveredItemsEmpty));
                    break;
                case "":
                    RaiseAllPropertiesChanged();
                    break;
            }
        }

        /// <summary>
        /// Both navigation overrides use IPStreamsMediaProviderViewModel, so Start must have run
        /// first; before that the property is null.
        /// </summary>
        protected override void OnNavigatingTo()
        {
            IPStreamsMediaProviderViewModel.OnNavigatingTo();
        }

        protected override void OnNavigatingFrom()
        {
            IPStreamsMediaProviderViewModel.OnNavigatingFrom();
        }

        public bool IsRootEmpty => IPStreamsMediaProviderViewModel.IsRootEmpty;

        /// <summary>
        /// Reports empty only when there are no discovered items and the encoders can be refreshed.
        /// For example, with no items but refresh unavailable, this is false.
        /// </summary>
        public bool IsDiscoveredItemsEmpty => IPStreamsMediaProviderViewModel.IsDiscoveredItemsEmpty && IPStreamsMediaProviderViewModel.CanRefreshDiscoveredEncoders;

        public IPStreamsMediaProviderViewModel IPStreamsMediaProviderViewModel { get; private set; }

        public bool CanRemoveAllIPStreams => DeviceManagerService.DeviceContext.CanManagePlaylists;

        [MvxCommand("RemoveAllIPStreams", nameof(CanRemoveAllIPStreams))]
        public async Task RemoveAllIPStreams()
        {
            UsageReporting.ReportUsage("Settings_Playlists_RemoveAllIPStreams", "");

            var dialogSettings = new DialogSettings
            {
                AffirmativeButtonText = "Yes, remove all IP streams"
            };

            // Any answer other than Affirmative is reported as a cancel and removes nothing.
            var result = await InteractionService.ShowMessageDialogAsync(LocalStrings.Settings_IPStreams_RemoveAll_Title, LocalStrings.Settings_IPStreams_RemoveAll_Message, MessageDialogOptions.DestructiveAffirmativeAndNegative, dialogSettings);

            if (result == MessageDialogButtons.Affirmative)
            {
                UsageReporting.ReportUsage("Settings_Playlists_RemoveAllIPStreams_Remove", "");

                // Provider items are removed first. Clearing the saved list starts only after that
                // removal completes.
                await IPStreamsMediaProviderViewModel.RemoveAllIPStreamItems();
                await DeviceManagerService.ClearSavedIPStreamsAsync();
            }
            else
            {
                UsageReporting.ReportUsage("Settings_Playlists_RemoveAllIPStreams_Cancel", "");
            }
        }
    }
}

/*
 * Shows and edits the Ethernet settings of one AVIP input card in a dialog, and tracks the
 * module's status while the dialog is open. Create must run before Start because Start and every
 * property that reads through Card depend on it. Start stops slot polling, fetches the card's
 * settings in the background and subscribes to module messages. Those messages update the status
 * text only for this card. Loaded values go straight into backing fields, user edits go through
 * the setters, and SaveAndClose copies the mode and static address fields back onto the card and
 * pushes them. Leaving the view drops the subscriptions and the temperature event subscription.
 */
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Resources;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
    public class AvipCardSettingsViewModel : BaseDialogViewModel<AvipCardNetworkSettingsButtons>
    {
        private string _moduleStatus;
        private AvipNetworkMode _selectedNetworkConfiguration;
        private string _ipAddress;
        private string _ipSubnet;
        private string _ipGateway;
        private string _ipDns1;
        private string _ipDns2;
        private string _macAddress;
        private string _dhcpIpAddress;
        private string _dhcpIpSubnet;
        private string _dhcpIpGateway;
        private string _dhcpIpDns1;
        private string _dhcpIpDns2;
        private int _linkSpeed;
        /// <summary>
        /// These tokens are kept so OnNavigatingFrom can unsubscribe the same handlers that Start
        /// registered.
        /// </summary>
        private MvxSubscriptionToken _moduleStatusUpdateMessageToken;
        private MvxSubscriptionToken _moduleUpdateTransferProgressMessageToken;
        private MvxSubscriptionToken _moduleCoreTemperatureAlertMessageToken;
        public Media4KInputCard Card { get; private set; }

        public AvipCardSettingsViewModel()
        {
            Settings.AffirmativeButtonText = "Save and close";
            Settings.NegativeButtonText = "Cancel";
        }

        /// <summary>
        /// The three read-through properties raise no change notifications of their own;
        /// OnModuleStatusChanged raises them when this card's status changes.
        /// </summary>
        public string Message => Card.StatusMessage;

        public bool IsModuleReady => Card.IsModuleReady;
        
        public bool ModuleHasError => Card.ModuleHasError;

        public string ModuleStatus
        {
            get => _moduleStatus;
            set
            {
                _moduleStatus = value;
                RaisePropertyChanged(() => ModuleStatus);
            }
        }

        /// <summary>
        /// True for both Dhcp and Off, so with mode Off the address fields read as DHCP-managed
        /// while IsNetworkingEnabled is false; any other mode gives false here and true below.
        /// </summary>
        public bool IsDHCPEnabled => SelectedNetworkConfiguration == AvipNetworkMode.Dhcp || SelectedNetworkConfiguration == AvipNetworkMode.Off;
        public bool IsNetworkingEnabled => SelectedNetworkConfiguration != AvipNetworkMode.Off;

        public AvipNetworkMode SelectedNetworkConfiguration
        {
            get => _selectedNetworkConfiguration;
            // The setter also notifies the two derived flags, because bindings on them would
            // otherwise keep the old mode's values.
            set
            {
                _selectedNetworkConfiguration = value;
                RaisePropertyChanged(() => SelectedNetworkConfiguration);
                RaisePropertyChanged(() => IsDHCPEnabled);
                RaisePropertyChanged(() => IsNetworkingEnabled);
            }
        }
        public string IPAddress
        {
            get => _ipAddress;
            set
            {
                _ipAddress = value;
                RaisePropertyChanged(() => IPAddress);
            }
        }
        public string IPSubnetMask
        {
            get => _ipSubnet;
            set
            {
                _ipSubnet = value;
                RaisePropertyChanged(() => IPSubnetMask);
            }
        }
        public string IPGateway
        {
            get => _ipGateway;
            set
            {
                _ipGateway = value;
                RaisePropertyChanged(() => IPGateway);
            }
        }
        public string IPDns1
        {
            get => _ipDns1;
            set
            {
                _ipDns1 = value;
                RaisePropertyChanged(() => IPDns1);
            }
        }
        public string IPDns2
        {
            get => _ipDns2;
            set
            {
                _ipDns2 = value;
                RaisePropertyChanged(() => IPDns2);
            }
        }

        /// <summary>
        /// Filled from the card, but ApplyCardSettings does not write it back.
        /// </summary>
        public string MACAddress
        {
            get => _macAddress;
            set
            {
                _macAddress = value;
                RaisePropertyChanged(() => MACAddress);
            }
        }

        /// <summary>
        /// The DHCP_ values and LinkSpeed below are loaded from the card's DHCP settings for
        /// display only; ApplyCardSettings does not push them.
        /// </summary>
        public string DHCP_IPAddress
        {
            get => _dhcpIpAddress;
            set
            {
                _dhcpIpAddress = value;
                RaisePropertyChanged(() => DHCP_IPAddress);
            }
        }
        public string DHCP_IPSubnetMask
        {
            get => _dhcpIpSubnet;
            set
            {
                _dhcpIpSubnet = value;
                RaisePropertyChanged(() => DHCP_IPSubnetMask);
            }
        }
        public string DHCP_IPGateway
        {
            get => _dhcpIpGateway;
            set
            {
                _dhcpIpGateway = value;
                RaisePropertyChanged(() => DHCP_IPGateway);
            }
        }
        public string DHCP_IPDns1
        {
            get => _dhcpIpDns1;
            set
            {
                _dhcpIpDns1 = value;
                RaisePropertyChanged(() => DHCP_IPDns1);
            }
        }
        public string DHCP_IPDns2
        {
            get => _dhcpIpDns2;
            set
            {
                _dhcpIpDns2 = value;
                RaisePropertyChanged(() => DHCP_IPDns2);
            }
        }

        public int LinkSpeed
        {
            get => _linkSpeed;
            set
            {
                _linkSpeed = value;
                RaisePropertyChanged(() => LinkSpeed);
            }
        }

        /// <summary>
        /// Sets the card and builds the title from its FullName, for example "Module Settings [" +
        /// FullName + "]".
        /// </summary>
        public void Create(Media4KInputCard card)
        {
            Card = card;
            Title = "Module Settings [" + Card.FullName + "]";
        }

        public override void Start()
        {
            DeviceManagerService.StopPollingSlotsAsync();

            // The initial status text is the card's status followed by "...", the same form
            // OnModuleStatusChanged uses.
            ModuleStatus = $"{Card.Status}...";

            // The settings fetch is not awaited, so the fields stay empty until it completes and
            // UpdateCardSettings refreshes every binding.
            UpdateCardSettings().Forget();

            // Subscriptions are made after the fetch starts, so status messages that arrive while
            // it is running still update ModuleStatus.
            _moduleStatusUpdateMessageToken = Messenger.Subscribe<ModuleStatusUpdateMessage>(OnModuleStatusChanged);
            _moduleUpdateTransferProgressMessageToken = Messenger.Subscribe<ModuleUpdateTransferProgressMessage>(OnModuleUpdateTransferProgressChanged);
            _moduleCoreTemperatureAlertMessageToken = Messenger.Subscribe<ModuleCoreTemperatureAlertMessage>(OnModuleCoreTemperatureAlertChanged);

        }


        private async Task UpdateCardSettings()
        {
            // The card is refreshed from the device first, so the values copied next are the
            // device's current settings.
            await DeviceManagerService.DeviceContext.PullAvipCardSettingsAsync(Card);
            // PoplulateInitialNetworkSettings writes backing fields without raising notifications.
            // The RaiseAllPropertiesChanged call that follows is what updates the bindings in one
            // pass.
            PoplulateInitialNetworkSettings();
            RaiseAllPropertiesChanged();
        }

        private void OnModuleStatusChanged(ModuleStatusUpdateMessage obj)
        {
            // The check compares card references, so messages about other cards are ignored.
            if (obj.Card == Card)
            {
                RaisePropertyChanged(() => ModuleHasError);
                RaisePropertyChanged(() => IsModuleReady);
                RaisePropertyChanged(() => Message);

                ModuleStatus = $"{Card.Status}...";
            }
        }

        private void OnModuleUpdateTransferProgressChanged(ModuleUpdateTransferProgressMessage obj)
        {
            // Progress is shown only while the card reports UPDATING; for example, 42 percent
            // gives "UPDATING...42%".
            if (obj.Card == Card && Card.Status == ObsaLix.Core.Model.ModuleStatus.UPDATING)
            {
                ModuleStatus = $"{Card.Status}...{obj.PercentComplete}%";
            }
        }

        private void OnModuleCoreTemperatureAlertChanged(ModuleCoreTemperatureAlertMessage obj)
        {
            var card = Card;
            var newTemperature = obj.Card;
        }

        protected override void OnNavigatingTo()
        {
            // The device is subscribed to the MODULE_CORE_TEMPERATURE category on arrival, and
            // OnNavigatingFrom unsubscribes the same category on the way out.
            DeviceManagerService.DeviceContext.SubscribeToEventCategoryAsync("MODULE_CORE_TEMPERATURE");
            base.OnNavigatingTo();
        }

        protected override void OnNavigatingFrom()
        {
            // All three messenger tokens from Start are released here, so handlers stop running
            // once the view is left.
            DeviceManagerService.DeviceContext.UnsubscribeToEventCategoryAsync("MODULE_CORE_TEMPERATURE");
            Messenger.Unsubscribe<ModuleStatusUpdateMessage>(_moduleStatusUpdateMessageToken);
            Messenger.Unsubscribe<ModuleUpdateTransferProgressMessage>(_moduleUpdateTransferProgressMessageToken);
            Messenger.Unsubscribe<ModuleCoreTemperatureAlertMessage>(_moduleCoreTemperatureAlertMessageToken);
            base.OnNavigatingFrom();
        }

        private void PoplulateInitialNetworkSettings()
        {
            // Assigning _selectedNetworkConfiguration directly skips the setter, so the derived
            // flags are refreshed only by the caller's RaiseAllPropertiesChanged.
            _selectedNetworkConfiguration = Card.AvipEthernetSettings.Mode;
            _ipAddress = Card.AvipEthernetSettings.IP_Address;
            _ipGateway = Card.AvipEthernetSettings.IP_Gateway;
            _ipSubnet = Card.AvipEthernetSettings.IP_Subnet_Mask;
            _macAddress = Card.AvipEthernetSettings.MAC_Address;
            _ipDns1 = Card.AvipEthernetSettings.IP_DNS1;
            _ipDns2 = Card.AvipEthernetSettings.IP_DNS2;


            _dhcpIpAddress = Card.AvipEthernetSettings.AvipDhcpSettings.IP_Address;
            _dhcpIpGateway = Card.AvipEthernetSettings.AvipDhcpSettings.IP_Gateway;
            _dhcpIpSubnet = Card.AvipEthernetSettings.AvipDhcpSettings.IP_Subnet_Mask;
            _dhcpIpDns1 = Card.AvipEthernetSettings.AvipDhcpSettings.IP_DNS1;
            _dhcpIpDns2 = Card.AvipEthernetSettings.AvipDhcpSettings.IP_DNS2;
            _linkSpeed = Card.AvipEthernetSettings.LinkSpeed;
        }

        private async Task ApplyCardSettings()
        {
            // Only the mode and the static address fields are copied onto the card before the
            // push; MAC, DHCP values and link speed are left as they were.
            Card.AvipEthernetSettings.Mode = _selectedNetworkConfiguration;
            Card.AvipEthernetSettings.IP_Address = _ipAddress;
            Card.AvipEthernetSettings.IP_Gateway = _ipGateway;
            Card.AvipEthernetSettings.IP_Subnet_Mask = _ipSubnet;
            Card.AvipEthernetSettings.IP_DNS1 = _ipDns1;
            Card.AvipEthernetSettings.IP_DNS2 = _ipDns2;
            await DeviceManagerService.PushAvipCardSettingsAsync(Card);
        }

        [MvxCommand]
        public void Close()
        {
            UsageReporting.ReportUsage(nameof(AvipCardSettingsViewModel) + "_" + nameof(Close), Card.FullName ?? "");
            Completed(AvipCardNetworkSettingsButtons.Close);
        }

        [MvxCommand]
        public async Task SaveAndClose()
        {
            UsageReporting.ReportUsage(nameof(AvipCardSettingsViewModel) + "_" + nameof(SaveAndClose), Card.FullName ?? "");

            // While the card is playing, the settings are applied only if the user picks the
            // affirmative button. Declining skips ApplyCardSettings, but the dialog still
            // completes with SaveAndClose.
            if (Card.IsPlaying) // ask confirmation
            {
                var dialogSettings = new DialogSettings
                {
                    AffirmativeButtonText = "Yes, change settings",
                    NegativeButtonText = "No, continue playback",
                };

                var result = await InteractionService.ShowMessageDialogAsync(
                                        "Stop playback and change network settings?",
                                        "You are playing media. When you change your network settings, your media stops playing.\nIf you change your IP address, your media might not play when you select ▶\n\nAre you sure you want to change your network settings?",
                                        MessageDialogOptions.AffirmativeAndNegative,
                                        dialogSettings);

                if (result == MessageDialogButtons.Affirmative)
                {
                    await ApplyCardSettings();
                }
            }
            else
                await ApplyCardSettings();

            Completed(AvipCardNetworkSettingsButtons.SaveAndClose);
        }

        [MvxCommand]
        public void RebootModule()
        {
            // The usage detail here is the card's string form, whereas Close and SaveAndClose
            // report its FullName.
            UsageReporting.ReportUsage(nameof(AvipCardSettingsViewModel) + "_" + nameof(RebootModule), $"{Card}");
            DeviceManagerService.RebootModuleAsync(Card);
        }

        [MvxCommand]
        public void RestartDevice()
        {
            UsageReporting.ReportUsage("AvipCardSettingsViewModell_RestartDevice", $"{Card}");
            // After requesting the unit restart, it calls Close, which logs its own usage event
            // and completes the dialog with the Close button.
            DeviceManagerService.RestartUnit();
            Close();
        }
    }
}

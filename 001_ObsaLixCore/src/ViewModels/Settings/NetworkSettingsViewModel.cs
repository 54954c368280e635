/*
 * Backs the network settings page, binding IP, subnet, gateway, secure-mode and DHCP choices to an
 * EthernetSettings copy given to Create. Saving asks for confirmation, copies the edited values
 * and their nested DHCP settings into the live configuration, applies them on the device, reloads
 * a blank configuration through the device manager and navigates home. The outcome is kept in a
 * three-state flag and reported for usage. Cancelling copies the live values back and refreshes
 * every binding.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class NetworkSettingsViewModel : BaseSettingsPageViewModel
    {
        #region Fields

        /// <summary>
        /// Null while an apply is in progress, true after success, false after any exception.
        /// </summary>
        private bool? _saveNetworkSettingsSucceed; 
        #endregion

        #region Constructor

        public NetworkSettingsViewModel()
        {
        }

        #endregion

        #region Functions

        /// <summary>
        /// Must be called before binding; AcceptChanges gives UndoNetworkSettings the baseline its
        /// HasChanges check compares against.
        /// </summary>
        public void Create(EthernetSettings item)
        {
            CopyEthernetSettings = item;
            CopyEthernetSettings.AcceptChanges();
        }
        #endregion
        #region Bindings
        public override bool ShowSaveButton
        {
            get { return true; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// No HasChanges check is made on this path, so the confirmation dialog appears even when
        /// nothing was edited.
        /// </summary>
        public override async Task SaveSettings()
        {
            await ApplyNetworkSettings();
        }

        public override void CancelSettings()
        {
            UndoNetworkSettings();
        }

        private async Task ApplyNetworkSettings()
        {
            UsageReporting.ReportUsage("Settings_ApplyNetworkSettings", "");

            DialogSettings settings = new DialogSettings();
            settings.AffirmativeButtonText = "Yes, change network settings";
            settings.NegativeButtonText = "No, thanks";

            // Any answer other than Affirmative skips the apply and leaves the edits in the
            // working copy.
            if (await InteractionService.ShowMessageDialogAsync(
                    "Change Network Settings!",
                    "You are about to change the network settings on your device: " + DeviceManagerService.DeviceContext.Device.Connection.Name +
                    "\n\nThis will restart your device and return to the Home page." +
                    "\n\nDo you want to continue?",
                    MessageDialogOptions.AffirmativeAndNegative,
                    settings) == MessageDialogButtons.Affirmative)
            {
                try{
                    SaveNetworkSettingsSucceed = null;

                    // The nested DHCPSettings object gets its own UpdateSettingsValues call next
                    // to its parent.
                    UpdateSettingsValues(CopyEthernetSettings, ConfigurationService.Configuration.EthernetSettings);
                    UpdateSettingsValues(CopyEthernetSettings.DHCPSettings, ConfigurationService.Configuration.EthernetSettings.DHCPSettings);

                    await DeviceManagerService.ApplyNetworkSettingsAsync();

                    // Same reload order as after a factory reset: blank configuration first, then
                    // loaded through the device manager.
                    await ConfigurationService.LoadBlankAsync();
                    await DeviceManagerService.LoadConfigurationAsync(ConfigurationService.Configuration);

                    SaveNetworkSettingsSucceed = true;

                    ShowViewModel<HomePageViewModel>();
                }
                catch
                {
                    // A failure anywhere, including navigation, sets the flag to false before the
                    // finally block reports it.
                    SaveNetworkSettingsSucceed = false;
                }
                finally
                {
                    UsageReporting.ReportUsage("Settings_ApplyNetworkSettings_Finished", SaveNetworkSettingsSucceed.HasValue ? SaveNetworkSettingsSucceed.Value.ToString() : null);
                }
            }
        }

        private void UndoNetworkSettings()
        {
            // Only the top-level copy's HasChanges decides whether anything is restored;
            // DHCPSettings is restored in the same branch.
            if (CopyEthernetSettings.HasChanges())
            {
                UpdateSettingsValues(ConfigurationService.Configuration.EthernetSettings, CopyEthernetSettings);
                UpdateSettingsValues(ConfigurationService.Configuration.EthernetSettings.DHCPSettings, CopyEthernetSettings.DHCPSettings);

                // Many bound properties read straight from the copy, so all of them are
                // re-announced at once.
                RaiseAllPropertiesChanged();
            }
        }

        #endregion

        #region Bindable Properties

        public bool? SaveNetworkSettingsSucceed
        {
            get
            {
                return _saveNetworkSettingsSucceed;
            }
            set
            {
                _saveNetworkSettingsSucceed = value;
                RaisePropertyChanged("SaveNetworkSettingsSucceed");
            }
        }
        public EthernetSettings CopyEthernetSettings { get; private set; }
        public bool IsSecureConnection
        {
            // Only Secure_Mode.On reads as true; setting false writes Off.
            get { return CopyEthernetSettings.Secure_Mode == Secure_Mode.On; }
            set
            {
                CopyEthernetSettings.Secure_Mode = value ? Secure_Mode.On : Secure_Mode.Off;
                RaisePropertyChanged("IsSecureConnection");
            }
        }

        public bool CanIsSecureConnection
        {
            // The secure-connection option depends on the time settings reporting an RTC.
            get { return ConfigurationService.Configuration.TimeSettings.IsRtcPresent; }
        }

        /// <summary>
        /// Read-only; its change notice is raised by the SelectedNetworkConfiguration setter.
        /// </summary>
        public bool IsDHCPEnabled
        {
            get { return CopyEthernetSettings.DHCPSettings.Enabled == DHCP_Enabled.On; }
        }
        public string IPAddress
        {
            get { return CopyEthernetSettings.IP_Address; }
            set
            {
                CopyEthernetSettings.IP_Address = value;
                RaisePropertyChanged("IPAddress");
            }
        }
        public string IPSubnetMask
        {
            get { return CopyEthernetSettings.IP_Subnet_Mask; }
            set
            {
                CopyEthernetSettings.IP_Subnet_Mask = value;
                RaisePropertyChanged("IPSubnetMask");
            }
        }
        public string IPGateway
        {
            get { return CopyEthernetSettings.IP_Gateway; }
            set
            {
                CopyEthernetSettings.IP_Gateway = value;
                RaisePropertyChanged("IPGateway");
            }
        }
        public string MACAddress
        {
            get { return CopyEthernetSettings.MAC_Address; }
        }

        /// <summary>
        /// These three show the values held in DHCPSettings and have no setters, so the page cannot
        /// edit them.
        /// </summary>
        public string DHCP_IPAddress
        {
            get { return CopyEthernetSettings.DHCPSettings.IP_Address; }
        }
        public string DHCP_IPSubnetMask
        {
            get { return CopyEthernetSettings.DHCPSettings.IP_Subnet_Mask; }
        }
        public string DHCP_IPGateway
        {
            get { return CopyEthernetSettings.DHCPSettings.IP_Gateway; }
        }

        /// <summary>
        /// DHCP_Enabled.On maps to DHCP and every other value to Static; setting anything other
        /// than DHCP writes Off.
        /// </summary>
        public NetworkConfiguration SelectedNetworkConfiguration
        {
            get
            {
                if (CopyEthernetSettings.DHCPSettings.Enabled == DHCP_Enabled.On)
                    return NetworkConfiguration.DHCP;
                else
                    return NetworkConfiguration.Static;
            }
            set
            {
                if (value == NetworkConfiguration.DHCP)
                    CopyEthernetSettings.DHCPSettings.Enabled = DHCP_Enabled.On;
                else
                    CopyEthernetSettings.DHCPSettings.Enabled = DHCP_Enabled.Off;

                RaisePropertyChanged("SelectedNetworkConfiguration");
                // IsDHCPEnabled is derived from the same field, so it has to be announced here
                // too.
                RaisePropertyChanged("IsDHCPEnabled");
            }
        }
        #endregion
    }
}

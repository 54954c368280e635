/*
 * Connects the app to a device through a login dialog that takes a host, username and password.
 * Start pre-fills the username and the secure-connection flag from application settings. The Login
 * command reads the modifier key passed to it to decide on compatibility checking, then connects
 * while a progress dialog is shown. The dialog completes only when the connection succeeds;
 * otherwise the exception message is shown and the dialog stays open.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public class LoginToDeviceDialogViewModel : BaseDialogViewModel<LoginToDeviceDialogButtons>
    {
        private string _host;
        public string _errorMessage;

        /// <summary>
        /// Setting Host also notifies CanIsSecureConnection, because that value is computed from
        /// Host and a bound view would otherwise keep the old state.
        /// </summary>
        public string Host
        {
            get => _host;
            set
            {
                _host = value;
                RaisePropertyChanged(() => Host);
                RaisePropertyChanged(() => CanIsSecureConnection);
            }
        }

        public string Username { get; set; }
        public string Password { get; set; }
        public string ErrorMessage
        {
            get => _errorMessage;
            set
            {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }
        public bool IsSecureConnection { get; set; }
        /// <summary>
        /// False when Host starts with COM in any letter case, e.g. "com3" becomes "COM3" and
        /// matches; a null Host gives false from ?? and so true here.
        /// </summary>
        public bool CanIsSecureConnection => !(Host?.ToUpperInvariant().StartsWith("COM") ?? false);

        public LoginToDeviceDialogViewModel()
        {
            Title = "Authentication";
            Settings.AffirmativeButtonText = "Login";
            Settings.NegativeButtonText = "Cancel";
        }

        /// <summary>
        /// Only the username and the secure flag come from settings; Host keeps whatever value it
        /// already has.
        /// </summary>
        public override void Start()
        {
            Username = Application.ApplicationSettings.ConnectToDeviceLastUsername;
            IsSecureConnection = Application.ApplicationSettings.IsSecureConnection;
        }

        #region command

        [MvxCommand("Login")]
        public async Task LoginAsync(object parameter)
        {
            UsageReporting.ReportUsage("LoginToDeviceDialog_Login", $"{Host} {Username}");

            try
            {
                var checkCompatibility = true;
                // A null parameter keeps compatibility checking on, and Ctrl turns it off. A
                // parameter that can't be unboxed as ModifierKeys throws on the cast, and the
                // catch below shows that message as ErrorMessage.
                if (parameter != null)
                {
                    checkCompatibility = ((ModifierKeys)parameter != ModifierKeys.Control);
                }
                await ConnectToDeviceAsync(IsSecureConnection, checkCompatibility);
                // Reached only if the connection didn't throw, so a failed login leaves the dialog
                // open with its error.
                Completed(LoginToDeviceDialogButtons.Login);
            }
            catch (Exception e)
            {
                ErrorMessage = e.Message;
            }
        }

        private async Task ConnectToDeviceAsync(bool isSecureConnection, bool checkCompatibility = true)
        {
            // Leaving this using block disposes the progress dialog whether the connection
            // succeeds or throws.
            using (var progressDialogViewModel = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                progressDialogViewModel.Title = "Connecting...";
                progressDialogViewModel.Message = $"Please wait while we connect\nto your Device\n\nHost: {Host}\nUsername: {Username}";
                progressDialogViewModel.Status = "Connecting...";

                InteractionService.ShowProgressDialog(progressDialogViewModel);

                // The current session is disconnected and the configuration assigned before
                // connecting, so the new connection starts with ConfigurationService's
                // configuration.
                await DeviceManagerService.DeviceContext.DisconnectAsync(false);
                DeviceManagerService.DeviceContext.Device.Configuration = ConfigurationService.Configuration;
                await DeviceManagerService.ConnectAsync(Host, Username, Password, isSecureConnection, checkCompatibility);

                // On success of device connection, update application settings
                Application.ApplicationSettings.DeviceLastConnectTo = Host;
                Application.ApplicationSettings.ConnectToDeviceLastUsername = Username;
                Application.ApplicationSettings.IsSecureConnection = IsSecureConnection;
            }
        }

        [MvxCommand("Cancel")]
        public async Task CancelAsync()
        {
            UsageReporting.ReportUsage("LoginToDeviceDialog_Cancel");
            Completed(LoginToDeviceDialogButtons.Cancel);
        }
        #endregion command
    }
}

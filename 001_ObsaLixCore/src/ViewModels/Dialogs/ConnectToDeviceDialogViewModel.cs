/*
 * Offers three ways out of a connect prompt: Connect completes at once, Read pulls from the
 * device, and Send pushes the configuration behind a progress dialog. Both transfers navigate to
 * the landing page for the current user role before completing. Any exception becomes
 * ErrorMessage, and the dialog stays open for another attempt.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs {
    public class ConnectToDeviceDialogViewModel : BaseDialogViewModel<ConnectToDeviceDialogButtons> {

        #region - Public Properties -

        public string Host { get; set; }

        public string Username { get; set; }

        public string _errorMessage;
        public string ErrorMessage {
            get { return _errorMessage; }
            set {
                _errorMessage = value;
                RaisePropertyChanged(() => ErrorMessage);
            }
        }

        #endregion

        #region - Construction & Finalisation -

        public ConnectToDeviceDialogViewModel() {
            Title = "Connect to Device";
            Settings.AffirmativeButtonText = "Connect";
            Settings.FirstAuxiliaryButtonText = "Read";
            Settings.SecondAuxiliaryButtonText = "Send";
        }

        #endregion

        #region - Public Commands -

        [MvxCommand("Connect")]
        public void Connect() {
            UsageReporting.ReportUsage("ConnectToDeviceDialogButtons_Connect", "");
            Completed(ConnectToDeviceDialogButtons.Connect);
        }

        [MvxCommand("Read")]
        public async Task ReadAsync() {
            try {
                UsageReporting.ReportUsage("ConnectToDeviceDialogButtons_Read", "");
                await DeviceManagerService.PullAsync();
                // Navigation is requested before Completed, so a caller awaiting the dialog
                // resumes only after the landing page has been asked for. If PullAsync throws,
                // neither step happens.
                ShowViewModel(ProductService.GetLandingPageForUserRole(ConfigurationService.Configuration.Security.CurrentUserRole));
                Completed(ConnectToDeviceDialogButtons.Read);
            } catch (Exception e) {
                ErrorMessage = e.Message;
            }
        }

        [MvxCommand("Send", "CanSendAsync")]
        public async Task SendAsync() {
            try {
                UsageReporting.ReportUsage("ConnectToDeviceDialogButtons_Send", "");
                // The using block disposes the progress dialog when the push finishes or throws,
                // before the catch below records the error.
                using (var vm = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null)) {
                    vm.Title = "Sending Configuration";
                    vm.Message = "Please wait while we send\nthe Configuration to your Device";
                    InteractionService.ShowProgressDialog(vm);
                    await DeviceManagerService.PushAsync();
                    ShowViewModel(ProductService.GetLandingPageForUserRole(ConfigurationService.Configuration.Security.CurrentUserRole));
                    Completed(ConnectToDeviceDialogButtons.Send);
                }
            } catch (Exception e) {
                ErrorMessage = e.Message;
            }
        }

        /// <summary>
        /// True only when a configuration exists and is not blank. A null service or configuration
        /// makes the comparison null == false, which is false, so Send stays disabled.
        /// </summary>
        public bool CanSendAsync { get { return ConfigurationService?.Configuration?.IsBlank == false; } }

        #endregion

    }

}

/*
 * Drives the application header: it mirrors busy state, the current page and whether the
 * configuration is blank from messenger messages, and exposes navigation, standby and help
 * commands. Start subscribes three main-thread handlers that update the bound properties, so until
 * Start runs the header ignores those messages. Every navigation command goes through
 * NavigateToViewModel, which compares the requested type with CurrentPage. That means page-changed
 * messages must keep CurrentPage accurate. When standby is off, entering it takes two steps:
 * ToggleStandbyMode opens a confirmation, and EnterStandby closes it and starts the device
 * transition.
 */
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;

namespace ObsaLix.Core.ViewModels
{
    public class HeaderViewModel : BaseViewModel
    {
        private bool _isBusy = false;
        private IMvxPageViewModel _currentPage;
        private bool _showConfirmStandby = false;
        private bool _showChooseHelp = false;
        
        /// <summary>
        /// The tokens are kept in fields because an MvvmCross messenger subscription lasts only
        /// while its token is referenced; dropping them would let the handlers stop firing.
        /// </summary>
        private MvxSubscriptionToken _isBusyChangedMesssageMessageToken;
        private MvxSubscriptionToken _pageChangedMesssageMessageToken;
        private MvxSubscriptionToken _configurationChangedMessageToken;

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public IMvxPageViewModel CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                RaisePropertyChanged(() => CurrentPage);
            }
        }

        /// <summary>
        /// Starts true, so the wall editor and dashboard commands stay disabled until a
        /// configuration message reports a non-blank configuration. The setter raises no change
        /// notification itself; DoConfigurationChanged raises all properties instead.
        /// </summary>
        public bool IsBlank { get; private set; } = true;

        public bool ShowConfirmStandby
        {
            get { return _showConfirmStandby; }
            set
            {
                _showConfirmStandby = value;
                RaisePropertyChanged(() => ShowConfirmStandby);
            }
        }

        public bool ShowChooseHelp
        {
            get { return _showChooseHelp; }
            set
            {
                _showChooseHelp = value;
                RaisePropertyChanged(() => ShowChooseHelp);
            }
        }

        public HeaderViewModel()
        {
           
        }

        public override void Start()
        {
            // Subscribing on the main thread lets the handlers set bound properties directly,
            // whatever thread published the message.
            _isBusyChangedMesssageMessageToken = Messenger.SubscribeOnMainThread<IsBusyChangedMesssage>(DoIsBusy);
            _pageChangedMesssageMessageToken = Messenger.SubscribeOnMainThread<PageChangedMesssage>(DoPageChanged);
            _configurationChangedMessageToken = Messenger.SubscribeOnMainThread<ConfigurationChangedMesssage>(DoConfigurationChanged);
        }

        private void DoPageChanged(PageChangedMesssage obj)
        {
            CurrentPage = obj.Page;
        }

        private void DoIsBusy(IsBusyChangedMesssage obj)
        {
            IsBusy = obj.IsBusy;
        }

        private void DoConfigurationChanged(ConfigurationChangedMesssage message)
        {
            IsBlank = message.Configuration.IsBlank;
            // Raising every property also re-evaluates CanExecuteGoWallEditor and
            // CanExecuteGoDashboard, which depend on IsBlank.
            this.RaiseAllPropertiesChanged();
        }
        
        #region Commands

        /// <summary>
        /// When standby is off, this only opens the confirmation and EnterStandby does the
        /// transition; in any other standby state, exit starts at once without confirming.
        /// </summary>
        [MvxCommand("ToggleStandbyMode", "CanExecuteToggleStandbyMode")]
        public void ToggleStandbyMode()
        {
            UsageReporting.ReportUsage("Header_ToggleStandbyMode","");

            if (DeviceManagerService.DeviceContext.Device.Configuration.SystemSettings.StandbyMode == StandbyMode.Off)
            {
                // Force StandbyMode to raise even if the value hasn't changed
                DeviceManagerService.DeviceContext.Device.Configuration.SystemSettings.RaisePropertyChanged("StandbyMode");
                ShowConfirmStandby = true;
            }
            else
            {
                UsageReporting.ReportUsage("Header_ToggleStandbyMode_ExitStandby", "");
                DeviceManagerService.DeviceContext.ExitStandbyAsync().Forget();
            }
        }

        /// <summary>
        /// Standby is toggled only while the device state allows it (logged in).
        /// </summary>
        public bool CanExecuteToggleStandbyMode => DeviceManagerService.DeviceContext.CanToggleStandbyAsync;

        /// <summary>
        /// Confirmation target of ToggleStandbyMode: it hides the prompt, then starts the
        /// asynchronous entry, which is not awaited here.
        /// </summary>
        [MvxCommand]
        public void EnterStandby()
        {
            UsageReporting.ReportUsage("Header_ToggleStandbyMode_EnterStandby","");

            ShowConfirmStandby = false;
            DeviceManagerService.DeviceContext.EnterStandbyAsync().Forget();
        }

        [MvxCommand]
        public void GoHome()
        {
            UsageReporting.ReportUsage("Header_ShowHome","");
            NavigateToViewModel<HomePageViewModel>();
        }
        
        /// <summary>
        /// Bound under the name GoWallEditor rather than the method name, and disabled while the
        /// configuration is blank.
        /// </summary>
        [MvxCommand("GoWallEditor", "CanExecuteGoWallEditor")]
        public void GoWall()
        {
            UsageReporting.ReportUsage("Header_ShowWallEditor","");
            NavigateToViewModel<WallEditorPageViewModel>();
        }

        public bool CanExecuteGoWallEditor => !IsBlank;

        [MvxCommand("GoDashboard", "CanExecuteGoDashboard")]
        public void GoDashboard()
        {
            UsageReporting.ReportUsage("Header_ShowDashboard", "");
            // Navigate to abstract dashboard viewmodel (viewmodels will implement this so header doesn't have to know specific implementation)
            NavigateToViewModel<IDashboardPageViewModel>();
        }

        public bool CanExecuteGoDashboard => !IsBlank;

        [MvxCommand]
        public void GoSettings()
        {
            UsageReporting.ReportUsage("Header_ShowSettings", "");
            NavigateToViewModel<SettingsPageViewModel>();
        }

        [MvxCommand]
        public void GoHelp()
        {
            UsageReporting.ReportUsage("Header_ShowHelp", "");
            // Only opens the chooser; GoHelpCG, GoHelpCV and GoHelpCVQSG each close it and open a
            // specific help file.
            ShowChooseHelp = true;
        }

        [MvxCommand]
        public void GoHelpCG()
        {
            ShowChooseHelp = false;
            // Help paths are relative, use backslash separators and are handed to the application
            // service to open.
            Mvx.Resolve<IApplicationService>().OpenHelp("ObsaLix_Help\\Default.htm");
        }

        [MvxCommand]
        public void GoHelpCV()
        {
            ShowChooseHelp = false;
            Mvx.Resolve<IApplicationService>().OpenHelp("ObsaLix_Help\\Content\\Resources\\Multimedia\\PDF-MWP-v1.00.pdf");
        }

        [MvxCommand]
        public void GoHelpCVQSG()
        {
            ShowChooseHelp = false;
            Mvx.Resolve<IApplicationService>().OpenHelp("ObsaLix_Help\\Content\\Resources\\Multimedia\\QSG-MWP-v1.00.pdf");
        }
        #endregion Commands

        /// <summary>
        /// Uses IsAssignableFrom so an interface type argument matches any implementing page. For
        /// example, if the shown page implements IDashboardPageViewModel, GoDashboard refreshes
        /// bindings instead of showing a new view model. With no current page, it always navigates.
        /// </summary>
        private void NavigateToViewModel<TViewModel>() where TViewModel : IMvxViewModel
        {
            // If the requested page is already shown, just refresh
            if (CurrentPage != null && typeof(TViewModel).IsAssignableFrom(CurrentPage.GetType()))
            {
                this.RaiseAllPropertiesChanged();
                return;
            }

            ShowViewModel<TViewModel>();
        }

    }
}

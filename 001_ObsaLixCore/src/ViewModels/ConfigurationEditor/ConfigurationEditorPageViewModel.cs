/*
 * Runs the configuration editor page. Start builds one configuration view model per model and
 * selects the first one. It then subscribes to card-change messages so that the current model's
 * rules are re-run and HasError is refreshed. Accepting copies the entered name into the chosen
 * configuration and, after confirmation, disconnects any connected device. It then sets up the
 * product for the model number, loads the configuration into the service and the device, and opens
 * the landing page for the user's role. Cancelling returns to the home page.
 */
using MvvmCross.Core.ViewModels;
using System.Collections.ObjectModel;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Configurations;
using System.Linq;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Extensions;
using MvvmCross.Plugins.Messenger;
using System;
using ObsaLix.Core.ViewModels.Dialogs;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
    /// <summary>
    /// Carries the card whose slot assignment changed; the editor page listens for it to re-run the
    /// current rules.
    /// </summary>
    public class SlotCardChangedMesssage : MvxMessage
    {
        public SlotCardChangedMesssage(object sender, Card card)
            : base(sender)
        {
            Card = card;
        }

        public Card Card { get; private set; }
    }

    public class ConfigurationEditorPageViewModel : BasePageViewModel
    {
        string _configurationName = "New Configuration";
        IConfigurationViewModel _current;
        ObservableCollection<IConfigurationViewModel> _configurations = new ObservableCollection<IConfigurationViewModel>();
        /// <summary>
        /// The token is kept in a field because MvxMessenger drops a subscription once its token is
        /// garbage collected.
        /// </summary>
        private MvxSubscriptionToken _slotCardChangedMesssageToken;

        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
                RaisePropertyChanged(() => ConfigurationName);
            }
        }

        public IConfigurationViewModel Current
        {
            get { return _current; }
            set
            {
                UsageReporting.ReportUsage("ConfigurationEditor_ModelChanged", value?.Name);
                _current = value;
                RaisePropertyChanged(() => Current);
                // HasError is derived from Current, so bindings must be told it changed too.
                RaisePropertyChanged(() => HasError);
            }
        }

        public ObservableCollection<IConfigurationViewModel> Configurations
        {
            get { return _configurations; }
            private set
            {
                _configurations = value;
                RaisePropertyChanged(() => Configurations);
            }
        }

        /// <summary>
        /// Reading this before Start assigns Current throws a NullReferenceException.
        /// </summary>
        public bool HasError => Current.SlotViewModels.Any(s => s.HasError);

        public ConfigurationEditorPageViewModel()
        {
        }

        public override void Start()
        {

			_configurations.Add(ObjectCreator.CreateAndStart<C3540ViewModel>(new { ConfigurationFactory = new C3540ConfigurationFactory() }));
			_configurations.Add(ObjectCreator.CreateAndStart<C3510ViewModel>(new { ConfigurationFactory = new C3510ConfigurationFactory() }));
            _configurations.Add(ObjectCreator.CreateAndStart<C3503ViewModel>(new { ConfigurationFactory = new C3503ConfigurationFactory() }));
			_configurations.Add(ObjectCreator.CreateAndStart<MWPViewModel>(new { ConfigurationFactory = new MWPConfigurationFactory() }));
            
            // This selects the C3540 view model, since it was added first.
            Current = _configurations.First();
            // Subscribing on the main thread lets ApplyRules and the property notifications touch
            // bound UI state.
            _slotCardChangedMesssageToken = Messenger.SubscribeOnMainThread<SlotCardChangedMesssage>(DoSlotCardChanged);
        }

        void DoSlotCardChanged(SlotCardChangedMesssage obj)
        {
            UsageReporting.ReportUsage("ConfigurationEditor_CardSlotChanged", obj?.Card?.Slot.ToString());
            // Recomputes the allowed categories of every rule-governed slot from the new card
            // layout.
            Current.ApplyRules();
            RaisePropertyChanged(() => HasError);
        }

        [MvxCommand("Accept")]
        public async Task AcceptNewConfiguration()
        {
            UsageReporting.ReportUsage("ConfigurationEditor_AcceptNewConfiguration", Current?.Name ?? "");

            // The user is only asked when the device context can disconnect. A Negative answer
            // returns before any state is changed.
            if (DeviceManagerService.DeviceContext.CanDisconnectAsync)
            {
                var answer = await InteractionService.ShowMessageDialogAsync("Create New Configuration"
                    , "Creating your new configuration requires disconnecting from the connected device.\n"
                    + "\nDo you want to disconnect and create a new configuration?"
                    , MessageDialogOptions.AffirmativeAndNegative,
                    new DialogSettings
                    {
                        AffirmativeButtonText = "Yes, create configuration",
                        NegativeButtonText = "No"
                    });

                if (answer == MessageDialogButtons.Negative)
                    return;

                await DeviceManagerService.DisconnectAsync(false);
            }

            Current.Configuration.Name = ConfigurationName;
            // Accepted calls ConfigurationFactory.Complete before the configuration is loaded
            // anywhere.
            Current.Accepted();

            string modelNumner = Current.Configuration.SystemSettings.Model_Number;
            ProductService.SetupFor(modelNumner);

            await ConfigurationService.LoadAsync(Current.Configuration as CORIOmaster);

			// Any failure loading onto the device is swallowed, so navigation to the landing page
			// still happens.
			try
			{
				await DeviceManagerService.LoadConfigurationAsync(ConfigurationService.Configuration);
			}
			catch
			{}

            // The landing page depends on the role from the configuration just loaded into
            // ConfigurationService.
            ShowViewModel(ProductService.GetLandingPageForUserRole(ConfigurationService.Configuration.Security.CurrentUserRole));
        }

        [MvxCommand("Cancel")]
        public void CancelNewConfiguration()
        {
            UsageReporting.ReportUsage("ConfigurationEditor_CancelNewConfiguration", "");
            ShowViewModel<HomePageViewModel>();
        }
    }
}

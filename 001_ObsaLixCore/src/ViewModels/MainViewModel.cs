/*
 * Main view model that keeps the window title in step with the connected device or the loaded
 * configuration and reacts to module health and status messages. Start must run first: it
 * subscribes to messenger messages and to the device context's PropertyChanged event, and each
 * handler either recomputes ConfigurationName or shows a dialog. Module status changes refresh the
 * device context, then show a failure dialog whose chosen button may navigate, reboot the module
 * or restart the unit. The disposable dialog view models are disposed once their dialog closes.
 */
namespace ObsaLix.Core.ViewModels
{
	using ObsaLix.Core.Providers;
	using ObsaLix.Core.Services;
	using ObsaLix.Core.ViewModels.Dialogs;
	using ObsaLix.Core.Devices.Events;
	using ObsaLix.Core.MVVM;
	using ObsaLix.Core.Networking;
	using System.ComponentModel;
	using ObsaLix.Core.Model;
	using System;

	public class MainViewModel : BaseViewModel
	{
		#region Backing Fields
		private bool _isBusy;
		/// <summary>
		/// The subscription tokens are held in fields because MvvmCross messenger subscriptions are
		/// weak by default and can end once their token is collected.
		/// </summary>
		private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _configurationChangedMessageToken;
		private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _propertyChangedMessageToken;
		private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _isBusyChangedMesssageMessageToken;
		private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _moduleCoreTemperatureAlertMessageToken;
		private MvvmCross.Plugins.Messenger.MvxSubscriptionToken _moduleStatusUpdateMessageToken;
		#endregion Backing Fields
		#region Properties
		public bool IsBusy
		{
			get { return _isBusy; }
			// Raises the notification on every set, even when the value is unchanged.
			set { _isBusy = value; RaisePropertyChanged(() => IsBusy); }
		}
		public string AppName => _appName;
		public string ConfigurationName
		{
			get { return _configurationName; }
			set
			{
				// AppTitle is derived from ConfigurationName, so both notifications are raised to
				// refresh bound title text.
				_configurationName = value;
				RaisePropertyChanged(() => ConfigurationName);
				RaisePropertyChanged(() => AppTitle);
			}
		}
		public string AppTitle
		{
			get
			{
				string appVersion = Application.ApplicationVersion.ToString();
				// An empty name drops the separator, e.g. "Studio A - ObsaLix v1.2.3 " versus
				// "ObsaLix v1.2.3 " with a trailing space either way.
				string configName = string.IsNullOrEmpty(ConfigurationName) ? "" : $"{ConfigurationName} - ";
				return $"{configName}{AppName} v{appVersion} ";
			}
		}
		#endregion Properties
		#region Constructors
		private string _appName = "ObsaLix";
		private string _configurationName = "";

		public MainViewModel()
		{

		}
		#endregion Constructors

		public override void Start()
		{
			// Four handlers are marshalled to the main thread; the module status handler uses
			// plain Subscribe and runs on the publishing thread.
			_configurationChangedMessageToken = Messenger.SubscribeOnMainThread<ConfigurationChangedMesssage>(obj => DoConfigurationChanged(obj));
			_propertyChangedMessageToken = Messenger.SubscribeOnMainThread<PropertyChangedMessage>(obj=>DoPropertyChangedMessage(obj));
			_isBusyChangedMesssageMessageToken = Messenger.SubscribeOnMainThread<IsBusyChangedMesssage>(obj => DoIsBusy(obj));
			_moduleCoreTemperatureAlertMessageToken = Messenger.SubscribeOnMainThread<ModuleCoreTemperatureAlertMessage>(obj => OnModuleCoreTemperatureAlertMessage(obj));
			_moduleStatusUpdateMessageToken = Messenger.Subscribe<ModuleStatusUpdateMessage>(obj => OnModuleStatusChanged(obj));
			// Any property change on the device context recomputes the name, whatever the
			// property.
			DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;
		}

		
		private void DeviceContext_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			UpdateConfigurationName();
		}

		private void DoIsBusy(IsBusyChangedMesssage obj)
		{
			IsBusy = obj.IsBusy;
		}

		private void DoConfigurationChanged(ConfigurationChangedMesssage message)
		{
			UpdateConfigurationName();
		}
		/// <summary>
		/// Only the OverTemperature flag opens the dialog; other alert flags are ignored.
		/// </summary>
		async void OnModuleCoreTemperatureAlertMessage(ModuleCoreTemperatureAlertMessage obj)
		{
            if (obj.Alerts.HasFlag(ModuleHealthAlerts.OverTemperature))
            {
                using (var vm = ObjectCreator.CreateAndStart<ModuleHealthAlertDialogViewModel>(new { Card = obj.Card }))
                {
                    await InteractionService.ShowDialogAsync(vm);
                }
            }
		}
		/// <summary>
		/// The three stages run in order and each awaits the one before, so a failure dialog
		/// appears only after the context updates finish.
		/// </summary>
		async void OnModuleStatusChanged(ModuleStatusUpdateMessage obj)
		{
			// Update device context
			if (obj.OldStatus == ModuleStatus.None) { }
			else if (obj.OldStatus != ModuleStatus.BUSY && obj.NewStatus == ModuleStatus.None)
			{
				// Reached only when a module leaves a status other than None or BUSY and drops to
				// None; for example BUSY to None skips this but still updates the operation below.
				await DeviceManagerService.DeviceContext.UpdateSlotAsync(obj.Card.Slot);
			}

			// Update device operation
			if (obj.OldStatus == ModuleStatus.BUSY || obj.NewStatus == ModuleStatus.BUSY)
			{
				// Runs when a module enters or leaves BUSY.
				await DeviceManagerService.DeviceContext.UpdateModuleOperationAsync(obj.Card);
			}

			// Check for failures
			if (obj.NewStatus == ModuleStatus.UPDATEFAILED)
			{
                using (var dlg = ObjectCreator.CreateAndStart<ModuleFailedDialogViewModel>(new {Card = obj.Card}))
                {
                    await InteractionService.ShowDialogAsync(dlg);
                    // Only GotoModuleConfiguration opens the settings page on the card
                    // configuration menu; any other result just closes the dialog.
                    if (dlg.Result == ModuleFailedDialogButtons.GotoModuleConfiguration)
                    {
                        var menu = new SettingMenu {SettingType = SettingTypes.CardConfiguration};
                        ShowViewModel<SettingsPageViewModel>(menu);
                    }
                }
            }
			if (obj.NewStatus == ModuleStatus.BOOTFAILED)
			{
                using (var dlg = ObjectCreator.CreateAndStart<ModuleBootFailedDialogViewModel>(new { Card = obj.Card }))
                {

                    await InteractionService.ShowDialogAsync(dlg);
                    // Any result other than the two checked buttons takes no action.
                    if (dlg.Result == ModuleBootFailedDialogButtons.RebootModule)
                    {
                        await DeviceManagerService.RebootModuleAsync(obj.Card);
                    }
                    else if (dlg.Result == ModuleBootFailedDialogButtons.RestartDevice)
                    {
                        await DeviceManagerService.RestartUnit();
                    }
                }
            }
			if (obj.NewStatus == ModuleStatus.CARDFAILED)
			{
                using (var dlg = ObjectCreator.CreateAndStart<ModuleCardFailedDialogViewModel>(new { Card = obj.Card }))
                {
                    await InteractionService.ShowDialogAsync(dlg);
                    // Same choices as the boot failure dialog, but driven by the card failure
                    // dialog's own button set.
                    if (dlg.Result == ModuleCardFailedDialogButtons.RebootModule)
                    {
                        await DeviceManagerService.RebootModuleAsync(obj.Card);
                    }
                    else if (dlg.Result == ModuleCardFailedDialogButtons.RestartDevice)
                    {
                        await DeviceManagerService.RestartUnit();
                    }
                }
            }
		}
		private void UpdateConfigurationName()
		{
			// With an open connection the unit description wins, falling back to the connection
			// name when it is null or empty; otherwise the configuration name is used, or "" when
			// any link in the chain is null.
			if(DeviceManagerService.DeviceContext.Device.Connection.State == ConnectionState.Open)
			{
				string _name = ConfigurationService?.Configuration?.SystemSettings?.Unit_Description;
				ConfigurationName = string.IsNullOrEmpty(_name) ? DeviceManagerService.DeviceContext.Device.Connection.Name : _name;
			}
			else
			{
				ConfigurationName = ConfigurationService?.Configuration?.Name ?? "";
			}

		}
		private void DoPropertyChangedMessage(ObsaLix.Core.MVVM.PropertyChangedMessage obj)
		{
			// Only a change to Unit_Description alters the title; other names are just traced.
			if(obj.PropertyName == "Unit_Description" )
			{
				UpdateConfigurationName();
			}
			// Every received message is traced under the "pc" tag.
			MvvmCross.Platform.Mvx.TaggedTrace("pc", obj?.Trace());
		}

	}
}

/*
 * Drives a settings page that groups device settings into three menus and shows one child settings
 * page at a time. Start builds the menus and selects the start entry. Choosing an entry in any
 * menu clears the other two selections and sets ActiveSettingType, which maps the type to a lazily
 * created child view model. It calls NavigatingFrom on the old child and NavigatingTo on the new
 * one. Several children start with a deep copy of a section of ConfigurationService's
 * configuration, so edits land on that copy. Save, Apply and Cancel reach only children that
 * already exist, and OnNavigatingFrom tears everything down, including the device context
 * subscription made in Start.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Settings;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace ObsaLix.Core.ViewModels
{
	public class SettingsPageViewModel : BasePageViewModel
    {
        public SettingsPageViewModel()
        {
        }

        /// <summary>
        /// Must run after Init, since it reads _startSettingMenuType. It subscribes to
        /// DeviceContext changes, which OnNavigatingFrom undoes. Its last step selects the start
        /// menu, which creates and activates the first child page through the SelectedSettingMenu
        /// setter.
        /// </summary>
        public override void Start()
        {
            DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;

            // The Information and Setting lists are fixed; only the front panel list varies with
            // the configuration.
            InformationMenus = new ObservableCollection<SettingMenu>
            {
                new SettingMenu { SettingType = SettingTypes.System, Text = LocalStrings.SettingsContainer_System },
                new SettingMenu { SettingType = SettingTypes.SlotStatus, Text = LocalStrings.SettingsContainer_SlotStatus },
                new SettingMenu { SettingType = SettingTypes.Constraints, Text = LocalStrings.SettingsContainer_Constraints }
            };
            SettingMenus = new ObservableCollection<SettingMenu>
            {
                new SettingMenu { SettingType = SettingTypes.General, Text = LocalStrings.SettingsContainer_General },
                new SettingMenu { SettingType = SettingTypes.Networking, Text = LocalStrings.SettingsContainer_Networking },
                new SettingMenu { SettingType = SettingTypes.Time, Text = LocalStrings.SettingsContainer_Time },
                new SettingMenu { SettingType = SettingTypes.Certificates, Text = LocalStrings.SettingsContainer_HttpsCertificates },
                new SettingMenu { SettingType = SettingTypes.CardConfiguration, Text = LocalStrings.SettingsContainer_ModuleConfiguration },
                new SettingMenu { SettingType = SettingTypes.Playlists, Text = LocalStrings.SettingsContainer_Playlists },
                new SettingMenu { SettingType = SettingTypes.IPStreamConfiguration, Text = LocalStrings.SettingsContainer_IPStreams },
                new SettingMenu { SettingType = SettingTypes.ObsaLix, Text = LocalStrings.SettingsContainer_ObsaLix },
                new SettingMenu { SettingType = SettingTypes.Users, Text = LocalStrings.SettingsContainer_Users },
                new SettingMenu { SettingType = SettingTypes.BackupAndRestore, Text = LocalStrings.SettingsContainer_BackupAndRestore}
            };

            FrontPanelMenus = new ObservableCollection<SettingMenu>
            {
                new SettingMenu { SettingType = SettingTypes.FrontPanelSettings, Text = "Settings" },
            };

            // The == true comparison treats a missing configuration, a missing SystemSettings or a
            // null flag as false, so only the Settings entry is listed then. When the flag is
            // true, Button Mapping is inserted at index 0 and appears above Settings.
            if (ConfigurationService?.Configuration?.SystemSettings?.SupportsFrontPanelButtonMapping == true)
            {
                FrontPanelMenus.Insert(0, new SettingMenu { SettingType = SettingTypes.FrontPanelMapping, Text = "Button Mapping" });
            }

            // Start view
            SelectedSettingMenu = this.GetStartSettingMenu(_startSettingMenuType);
        }

        /// <summary>
        /// Defaults to General, so a page started without Init opens the General entry.
        /// </summary>
        private SettingTypes _startSettingMenuType = SettingTypes.General;
        /// <summary>
        /// MvvmCross calls Init with the navigation parameter before Start. startSettingMenu must
        /// not be null, as its SettingType is read directly. Example: passing a menu of type
        /// Networking makes Start select the Networking entry. Through ActiveSettingType, that
        /// creates NetworkSettingsViewModel on a deep copy of EthernetSettings.
        /// </summary>
        public void Init(SettingMenu startSettingMenu)
        {
            _startSettingMenuType = startSettingMenu.SettingType;
        }

        /// <summary>
        /// Searches only SettingMenus, so the type must be one of its ten entries. None falls back
        /// to General. First throws InvalidOperationException for a type that appears only in the
        /// Information or front panel lists, such as SlotStatus or FrontPanelSettings.
        /// </summary>
        private SettingMenu GetStartSettingMenu(SettingTypes menuType)
        {
            if (menuType == SettingTypes.None)
            {
                return this.SettingMenus.First(s => 
                    s.SettingType == SettingTypes.General);
            }
            else
            {
                return this.SettingMenus.First(s => s.SettingType == menuType);
            }
        }

        /// <summary>
        /// Any change on the device context, whatever the property, raises a change for every
        /// property of this view model. Bindings then re-read values that depend on DeviceContext,
        /// such as CanExecuteSave, CanExecuteApply and CanExecuteCancel.
        /// </summary>
        private void DeviceContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Order matters: ActiveSettingType is set to None before anything is disposed, so the open
        /// child still receives NavigatingFrom while it is alive and can keep the user's edits.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            // Set active view to none. This will force notify view models to persist any user changes
            ActiveSettingType = SettingTypes.None;

            // Undoes the subscription made in Start; Encoder100Service may be null and is then
            // skipped.
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
            Encoder100Service?.StopMonitorService();

            // Each call goes through the property getter, so a child that was never opened is
            // created and started here, then disposed straight away.
            GeneralSettingsViewModel.Dispose();
            TimeSettingsViewModel.Dispose();
            UserSettingsViewModel.Dispose();
            NetworkSettingsViewModel.Dispose();
            BackupAndRestoreSettingsViewModel.Dispose();
            SystemInformationViewModel.Dispose();
            ConstraintsViewModel.Dispose();
            SlotStatusViewModel.Dispose();
            PlaylistSettingsViewModel.Dispose();
            ObsaLixSettingsViewModel.Dispose();
            CertificateSettingsViewModel.Dispose();
            CardConfigurationViewModel.Dispose();
            FrontPanelMappingViewModel.Dispose();
            FrontPanelSettingsViewModel.Dispose();
            IPStreamConfigurationViewModel.Dispose();

            // The lists are cleared and then the properties are set to null, raising change
            // notifications. Setting SelectedSettingMenu to null does not touch ActiveSettingType,
            // because its setter acts only on non-null values.
            InformationMenus.Clear();
            SettingMenus.Clear();
            FrontPanelMenus.Clear();

            InformationMenus = null;
            SettingMenus = null;
            SelectedSettingMenu = null;
            FrontPanelMenus = null;
        }

        private void UpdateSettingsValues<T>(T fromObject, T toObject)
		{
			var internalPropertyList = new List<PropertyInfo>();
			var propertyList = fromObject.GetType().GetRuntimeProperties();

			foreach (var property in propertyList)
			{
				var baseType = property.DeclaringType.GetTypeInfo();

				if (property.CanWrite && typeof(IXmlable).GetTypeInfo().IsAssignableFrom(baseType))
				{
					// Check for 'Internal only' attribute
					bool isInternalOnly = false;
					foreach (var attribute in property.GetCustomAttributes(true))
					{
						if (attribute.GetType().IsAssignableFrom(typeof(InternalOnlyPropertyAttribute)))
						{
							isInternalOnly = true;
							break;
						}
					}

					if (!isInternalOnly)
					{
						property.SetValue(toObject, property.GetValue(fromObject));
					}
				}
			}
		}

		/// <summary>
		/// Runs the children's saves one after another, awaiting each in turn. It reads the backing
		/// fields rather than the properties, so a page that was never opened is skipped through
		/// Task.FromResult(0) instead of being created.
		/// </summary>
		[MvxCommand("Save", "CanExecuteSave")]
		public async Task Save()
		{
			UsageReporting.ReportUsage("Settings_Save", "");

			// Save all changes
			await (_generalSettingsViewModel?.SaveSettings() ?? Task.FromResult(0));
			await (_timeSettingsViewModel?.SaveSettings() ?? Task.FromResult(0));
			await (_userSettingsViewModel?.SaveSettings() ?? Task.FromResult(0));
            await (_certificateSettingsViewModel?.SaveSettings() ?? Task.FromResult(0));

			// Save network changes
			if (_networkSettingsViewModel != null && _networkSettingsViewModel.CopyEthernetSettings.HasChanges())
			{
				// Networking is saved only when its copied ethernet settings report changes. The
				// four children above are saved whenever they exist.
				await _networkSettingsViewModel.SaveSettings();
			}
		}

		/// <summary>
		/// Save, Apply and Cancel are all enabled by the same DeviceContext flag.
		/// </summary>
		public bool CanExecuteSave => DeviceManagerService.DeviceContext.CanPushSettingsAsync;

		/// <summary>
		/// Apply reaches only the slot status page, and only once that page has been created. No
		/// other page takes part in this command.
		/// </summary>
		[MvxCommand("Apply", "CanExecuteApply")]
		public async Task Apply()
		{
			UsageReporting.ReportUsage("Settings_Apply", "");

			await (_slotStatusViewModel?.Apply() ?? Task.FromResult(0));
		}

		public bool CanExecuteApply => DeviceManagerService.DeviceContext.CanPushSettingsAsync;

        /// <summary>
        /// Runs synchronously. Each existing editable child cancels its own edits, then a
        /// ConfigurationSystemSettingsChangedMesssage built with this view model is published
        /// through the messenger.
        /// </summary>
        [MvxCommand("Cancel", "CanExecuteCancel")]
        public void Cancel()
        {
			UsageReporting.ReportUsage("Settings_Cancel", "");

			_generalSettingsViewModel?.CancelSettings();
            _timeSettingsViewModel?.CancelSettings();
			_userSettingsViewModel?.CancelSettings();
			_networkSettingsViewModel?.CancelSettings();
			_certificateSettingsViewModel?.CancelSettings();

			Messenger.Publish(new ConfigurationSystemSettingsChangedMesssage(this));
		}

		public bool CanExecuteCancel => DeviceManagerService.DeviceContext.CanPushSettingsAsync;

		/// <summary>
		/// The menu setters replace the whole collection and raise a change. Adding or removing
		/// items is reported by the ObservableCollection itself.
		/// </summary>
		private ObservableCollection<SettingMenu> _settingMenus;
		public ObservableCollection<SettingMenu> SettingMenus
		{
			get => _settingMenus;
			set
			{
				_settingMenus = value;
				RaisePropertyChanged(nameof(SettingMenus));
			}
		}

		private ObservableCollection<SettingMenu> _informationMenus;
		public ObservableCollection<SettingMenu> InformationMenus
		{
			get => _informationMenus;
			set
			{
				_informationMenus = value;
				RaisePropertyChanged(nameof(InformationMenus));
			}
		}

		private ObservableCollection<SettingMenu> _frontPanelMenus;
		public ObservableCollection<SettingMenu> FrontPanelMenus
		{
			get => _frontPanelMenus;
			set
			{
				_frontPanelMenus = value;
				RaisePropertyChanged(nameof(FrontPanelMenus));
			}
		}

		/// <summary>
		/// Selecting an entry clears the other two selections, so at most one entry across the
		/// three lists is selected. Clearing assigns null, which these setters store without
		/// touching ActiveSettingType, so the calls do not loop. Assigning null here only clears
		/// this selection and leaves the active page as it was.
		/// </summary>
		private SettingMenu _selectedSettingMenu;
		public SettingMenu SelectedSettingMenu
		{
			get => _selectedSettingMenu;
			set
			{
				_selectedSettingMenu = value;
				if (value!=null)
				{
					SelectedInformationMenu = null;
					SelectedFrontPanelMenu = null;
					ActiveSettingType = value.SettingType;
				}
				RaisePropertyChanged(nameof(SelectedSettingMenu));
			}
		}

		/// <summary>
		/// Mirrors SelectedSettingMenu for the Information list, clearing the settings and front
		/// panel selections.
		/// </summary>
		private SettingMenu _selectedInformationMenu;
		public SettingMenu SelectedInformationMenu
		{
			get => _selectedInformationMenu;
			set
			{
				_selectedInformationMenu = value;
				if (value != null)
				{
					SelectedSettingMenu = null;
					SelectedFrontPanelMenu = null;
					ActiveSettingType = value.SettingType;
				}
				RaisePropertyChanged(nameof(SelectedInformationMenu));
			}
		}

		/// <summary>
		/// Mirrors SelectedSettingMenu for the front panel list, clearing the settings and
		/// information selections.
		/// </summary>
		private SettingMenu _selectedFrontPanelMenu;
		public SettingMenu SelectedFrontPanelMenu
		{
			get => _selectedFrontPanelMenu;
			set
			{
				_selectedFrontPanelMenu = value; 
				if (value != null)
				{
					SelectedSettingMenu = null;
					SelectedInformationMenu = null;
					ActiveSettingType = value.SettingType;
				}
				RaisePropertyChanged(nameof(SelectedFrontPanelMenu));
			}
		}

		/// <summary>
		/// The child page currently shown. It is null when ActiveSettingType is None, and the Show
		/// properties and ApplyButtonText read from it.
		/// </summary>
		private BaseSettingsPageViewModel _activeSettingsViewmodel;

		private SettingTypes _activeSettingType;
		/// <summary>
		/// NavigatingFrom is called on the current child on every assignment, even when the value
		/// is unchanged; the rest runs only on a change. Example: going from General to Time calls
		/// NavigatingFrom on the general page, then fetches TimeSettingsViewModel, creating it on
		/// first use. It then calls NavigatingTo, reports usage and raises all properties so the
		/// buttons follow the new page. Setting None leaves no active page.
		/// </summary>
		public SettingTypes ActiveSettingType
		{
            get => _activeSettingType;
			set
			{
				_activeSettingsViewmodel?.NavigatingFrom();

				if (_activeSettingType != value)
				{
					_activeSettingType = value;
					switch (_activeSettingType)
					{
						case SettingTypes.None: _activeSettingsViewmodel = null; break;
						case SettingTypes.General: _activeSettingsViewmodel = GeneralSettingsViewModel; break;
						case SettingTypes.Time: _activeSettingsViewmodel = TimeSettingsViewModel; break;
						case SettingTypes.ObsaLix: _activeSettingsViewmodel = ObsaLixSettingsViewModel; break;
						case SettingTypes.Certificates: _activeSettingsViewmodel = CertificateSettingsViewModel; break;
						case SettingTypes.Networking: _activeSettingsViewmodel = NetworkSettingsViewModel; break;
						case SettingTypes.Users: _activeSettingsViewmodel = UserSettingsViewModel; break;
						case SettingTypes.BackupAndRestore: _activeSettingsViewmodel = BackupAndRestoreSettingsViewModel; break;
						case SettingTypes.System: _activeSettingsViewmodel = SystemInformationViewModel; break;
						case SettingTypes.SlotStatus: _activeSettingsViewmodel = SlotStatusViewModel; break;
						case SettingTypes.Playlists: _activeSettingsViewmodel = PlaylistSettingsViewModel; break;
						case SettingTypes.Constraints: _activeSettingsViewmodel = ConstraintsViewModel; break;
						case SettingTypes.CardConfiguration: _activeSettingsViewmodel = CardConfigurationViewModel; break;
						case SettingTypes.FrontPanelMapping: _activeSettingsViewmodel = FrontPanelMappingViewModel; break;
						case SettingTypes.FrontPanelSettings: _activeSettingsViewmodel = FrontPanelSettingsViewModel; break;
						case SettingTypes.IPStreamConfiguration: _activeSettingsViewmodel = IPStreamConfigurationViewModel; break;
					}
					_activeSettingsViewmodel?.NavigatingTo();
					UsageReporting.ReportUsage("Settings_ActiveSettingType", ActiveSettingType.ToString());
					RaisePropertyChanged(nameof(ActiveSettingType));
					this.RaiseAllPropertiesChanged();
				}
			}
		}
        /// <summary>
        /// When no page is active, the buttons are hidden and the apply text falls back to "Apply".
        /// </summary>
        public bool ShowSaveButton => _activeSettingsViewmodel != null && _activeSettingsViewmodel.ShowSaveButton;

        /// <summary>
        /// A missing configuration, SystemSettings or HasFrontPanel value yields false.
        /// </summary>
        public bool ShowFrontPanel =>  (ConfigurationService?.Configuration?.SystemSettings?.HasFrontPanel) ?? false;

        public bool ShowApplyButton => _activeSettingsViewmodel != null && _activeSettingsViewmodel.ShowApplyButton;
        public string ApplyButtonText => _activeSettingsViewmodel != null ? _activeSettingsViewmodel.ApplyButtonText : "Apply";


		/// <summary>
		/// Creates the page on first read. It deep-copies SystemSettings into _copySystemSettings
		/// and starts the child with that copy as its settings argument, so edits act on the copy
		/// rather than on ConfigurationService's object. Later reads return the same instance until
		/// the setter replaces it.
		/// </summary>
		private GeneralSettingsViewModel _generalSettingsViewModel;
		public GeneralSettingsViewModel GeneralSettingsViewModel
		{
			get
			{
				if (_generalSettingsViewModel == null)
				{
					_copySystemSettings = ConfigurationService.Configuration.SystemSettings.DeepCopy();
					_generalSettingsViewModel = ObjectCreator.CreateAndStart<GeneralSettingsViewModel>(new { settings = _copySystemSettings });
				}
				return _generalSettingsViewModel;
			}
            // Assigning null makes the next read build a new page from a fresh copy of the
            // configuration.
            set
            {
                _generalSettingsViewModel = value;
                RaisePropertyChanged(nameof(GeneralSettingsViewModel));
            }
		}

		private SystemSettings _copySystemSettings;

		/// <summary>
		/// Follows the General pattern, working on a deep copy of TimeSettings held in
		/// _copyTimeSettings.
		/// </summary>
		private TimeSettingsViewModel _timeSettingsViewModel;
        public TimeSettingsViewModel TimeSettingsViewModel
		{
			get
			{
				if (_timeSettingsViewModel == null)
				{
					_copyTimeSettings = ConfigurationService.Configuration.TimeSettings.DeepCopy();
					_timeSettingsViewModel = ObjectCreator.CreateAndStart<TimeSettingsViewModel>(new { settings = _copyTimeSettings });
				}
				return _timeSettingsViewModel;
			}
            set
            {
                _timeSettingsViewModel = value;
                RaisePropertyChanged(nameof(TimeSettingsViewModel));
            }
		}

        private TimeSettings _copyTimeSettings;

		/// <summary>
		/// Started with no settings argument, unlike the pages built on a configuration copy; it is
		/// created on first read.
		/// </summary>
		private ObsaLixSettingsViewModel _obsaLixSettingsViewModel;
		public ObsaLixSettingsViewModel ObsaLixSettingsViewModel
		{
			get
			{
				if (_obsaLixSettingsViewModel == null)
				{
					_obsaLixSettingsViewModel = ObjectCreator.CreateAndStart<ObsaLixSettingsViewModel>();
				}
				return _obsaLixSettingsViewModel;
			}
            set
            {
                _obsaLixSettingsViewModel = value;
                RaisePropertyChanged(nameof(ObsaLixSettingsViewModel));
            }
		}

		/// <summary>
		/// Copies only UserCertificateSettings. The copy is held in a local rather than a field, so
		/// only the child keeps a reference to it.
		/// </summary>
		private CertificateSettingsViewModel _certificateSettingsViewModel;
		public CertificateSettingsViewModel CertificateSettingsViewModel
		{
			get
			{
				if (_certificateSettingsViewModel == null)
				{
					var certificateSettings = ConfigurationService.Configuration.CertificateSettings.UserCertificateSettings.DeepCopy();
					_certificateSettingsViewModel = ObjectCreator.CreateAndStart<CertificateSettingsViewModel>(new { settings = certificateSettings });
				}
				return _certificateSettingsViewModel;
			}
            set
            {
                _certificateSettingsViewModel = value;
                RaisePropertyChanged(nameof(CertificateSettingsViewModel));
            }
		}

		/// <summary>
		/// Built on a deep copy of the Security section, kept in _copySecuritySettings.
		/// </summary>
		private UserSettingsViewModel _userSettingsViewModel;
		public UserSettingsViewModel UserSettingsViewModel
		{
			get
			{
				if (_userSettingsViewModel == null)
				{
					_copySecuritySettings = ConfigurationService.Configuration.Security.DeepCopy();
					_userSettingsViewModel = ObjectCreator.CreateAndStart<UserSettingsViewModel>(new { settings = _copySecuritySettings });
				}
				return _userSettingsViewModel;
			}
            set
            {
                _userSettingsViewModel = value;
                RaisePropertyChanged(nameof(UserSettingsViewModel));
            }
		}
		private SecuritySettings _copySecuritySettings;

		/// <summary>
		/// Built on a deep copy of EthernetSettings. Save checks the child's CopyEthernetSettings
		/// for changes before saving this page.
		/// </summary>
		private NetworkSettingsViewModel _networkSettingsViewModel;
		public NetworkSettingsViewModel NetworkSettingsViewModel
		{
			get
			{
				if (_networkSettingsViewModel == null)
				{
					_copyEthernetSettings = ConfigurationService.Configuration.EthernetSettings.DeepCopy();
					_networkSettingsViewModel = ObjectCreator.CreateAndStart<NetworkSettingsViewModel>(new { settings = _copyEthernetSettings });
				}
				return _networkSettingsViewModel;
			}
            set
            {
                _networkSettingsViewModel = value;
                RaisePropertyChanged(nameof(NetworkSettingsViewModel));
            }
		}
		private EthernetSettings _copyEthernetSettings;

		/// <summary>
		/// Like the remaining pages without a configuration copy, this is started with no arguments
		/// on first read.
		/// </summary>
		private BackupAndRestoreSettingsViewModel _backupAndRestoreSettingsViewModel;
		public BackupAndRestoreSettingsViewModel BackupAndRestoreSettingsViewModel
		{
			get
			{
				if (_backupAndRestoreSettingsViewModel == null)
				{
					_backupAndRestoreSettingsViewModel = ObjectCreator.CreateAndStart<BackupAndRestoreSettingsViewModel>();
				}
				return _backupAndRestoreSettingsViewModel;
			}
            set
            {
                _backupAndRestoreSettingsViewModel = value;
                RaisePropertyChanged(nameof(BackupAndRestoreSettingsViewModel));
            }
		}

        /// <summary>
        /// Created on first read with no arguments; it is listed under the Information menu as
        /// System.
        /// </summary>
        private SystemInformationViewModel _systemInformationViewModel;
        public SystemInformationViewModel SystemInformationViewModel
		{
			get
			{
				if (_systemInformationViewModel == null)
				{
					_systemInformationViewModel = ObjectCreator.CreateAndStart<SystemInformationViewModel>();
				}
				return _systemInformationViewModel;
			}
            set
            {
                _systemInformationViewModel = value;
                RaisePropertyChanged(nameof(SystemInformationViewModel));
            }
        }

        /// <summary>
        /// Created on first read with no arguments; it is listed under the Information menu as
        /// Constraints.
        /// </summary>
        private ConstraintsViewModel _constraintsViewModel;
        public ConstraintsViewModel ConstraintsViewModel
        {
            get
            {
                if (_constraintsViewModel == null)
                {
                    _constraintsViewModel = ObjectCreator.CreateAndStart<ConstraintsViewModel>();
                }
                return _constraintsViewModel;
            }
            set
            {
                _constraintsViewModel = value;
                RaisePropertyChanged(nameof(ConstraintsViewModel));
            }
        }

        /// <summary>
        /// Apply reads this field directly, so it does nothing for this page until the page has
        /// been opened.
        /// </summary>
        private SlotStatusViewModel _slotStatusViewModel;
		public SlotStatusViewModel SlotStatusViewModel
		{
			get
			{
				if (_slotStatusViewModel == null)
				{
					_slotStatusViewModel = ObjectCreator.CreateAndStart<SlotStatusViewModel>();
				}
				return _slotStatusViewModel;
			}

			set
			{
				_slotStatusViewModel = value;
				RaisePropertyChanged(nameof(SlotStatusViewModel));
			}
		}

		private PlaylistSettingsViewModel _playlistSettingsViewModel;
		public PlaylistSettingsViewModel PlaylistSettingsViewModel
		{
			get
			{
				if (_playlistSettingsViewModel == null)
				{
					_playlistSettingsViewModel = ObjectCreator.CreateAndStart<PlaylistSettingsViewModel>();
				}
				return _playlistSettingsViewModel;
			}

			set
			{
				_playlistSettingsViewModel = value;
				RaisePropertyChanged(nameof(PlaylistSettingsViewModel));
			}
		}

		/// <summary>
		/// Created on first read with no arguments; it backs the CardConfiguration entry.
		/// </summary>
		private CardConfigurationViewModel _cardConfigurationViewModel;
		public CardConfigurationViewModel CardConfigurationViewModel
		{
			get
			{
				if (_cardConfigurationViewModel == null)
				{
					_cardConfigurationViewModel = ObjectCreator.CreateAndStart<CardConfigurationViewModel>();
				}
				return _cardConfigurationViewModel;
			}

			set
			{
				_cardConfigurationViewModel = value;
				RaisePropertyChanged(nameof(CardConfigurationViewModel));
			}
		}
		
		/// <summary>
		/// The same lazy creation written with ??: the assignment inside the parentheses stores the
		/// new instance and also yields it.
		/// </summary>
		private FrontPanelMappingViewModel _frontPanelMappingViewModel;
		public FrontPanelMappingViewModel FrontPanelMappingViewModel
		{
			get => _frontPanelMappingViewModel ?? (_frontPanelMappingViewModel = ObjectCreator.CreateAndStart<FrontPanelMappingViewModel>());
			set
			{
				_frontPanelMappingViewModel = value;
				RaisePropertyChanged(nameof(FrontPanelMappingViewModel));
			}
		}
		
		private FrontPanelSettingsViewModel _frontPanelSettingsViewModel;
		public FrontPanelSettingsViewModel FrontPanelSettingsViewModel
		{
			get => _frontPanelSettingsViewModel ?? (_frontPanelSettingsViewModel = ObjectCreator.CreateAndStart<FrontPanelSettingsViewModel>());
			set
			{
				_frontPanelSettingsViewModel = value;
				RaisePropertyChanged(nameof(FrontPanelSettingsViewModel));
			}
		}

		/// <summary>
		/// Created on first read with no arguments. Like every other page, it is disposed in
		/// OnNavigatingFrom.
		/// </summary>
		private IPStreamConfigurationViewModel _iPStreamConfigurationViewModel;
		public IPStreamConfigurationViewModel IPStreamConfigurationViewModel
		{
			get
			{
				if (_iPStreamConfigurationViewModel == null)
				{
					_iPStreamConfigurationViewModel = ObjectCreator.CreateAndStart<IPStreamConfigurationViewModel>();
				}
				return _iPStreamConfigurationViewModel;
			}

			set
			{
				_iPStreamConfigurationViewModel = value;
				RaisePropertyChanged(nameof(IPStreamConfigurationViewModel));
			}
		}
	}
}

/*
 * Shows devices found by the shared device manager next to local serial port names, and takes the
 * user through login and connect dialogs for the chosen entry. Start hooks the shared
 * Application.Devices collection and the manager's discovery-ended event, then starts management.
 * The handlers and RefreshDeviceList keep IsDiscoveringDevices and IsNoDevicesFound in step, and
 * OnDisposeManaged unhooks both events. Selecting a device clears the selected port, and selecting
 * a port clears the device.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.CORIOdiscover.Device;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using ObsaLix.Core.Extensions;
using MvvmCross.Platform;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.CORIOdiscover
{
	public class CORIOdiscoverViewModel : BaseViewModel
	{
		private string _selectedSerialPort;
		private DALTALINDeviceInfo _selectedDevice;
		private bool isNoDevicesFound;
		private bool isDiscoveringDevices;

		private ObsaLix.Core.CORIOdiscover.ICORIOdiscoverDeviceManager CORIOdiscoverDeviceManager => CORIOdiscoverService.CORIOdiscoverDeviceManager;

		public override void Start()
		{
			// Hooked before BeginDeviceManagement so that collection changes caused by starting
			// management also reach the handler.
			DeviceCollection.CollectionChanged += DeviceCollection_CollectionChanged;
			CORIOdiscoverDeviceManager.BeginDeviceManagement();
			IsDiscoveringDevices = true;
			CORIOdiscoverDeviceManager.DeviceDiscoveryEnded += CORIOdiscoverDeviceManager_DeviceDiscoveryEnded;
		}

		private void CORIOdiscoverDeviceManager_DeviceDiscoveryEnded(object sender, EventArgs e)
		{
			ExecuteOnUIThread(() =>
			{
				// Once discovery has finished, the empty-list flag follows the count alone: zero
				// devices gives IsNoDevicesFound true.
				IsDiscoveringDevices = false;
				IsNoDevicesFound = DeviceCollection.Count == 0;
			});
		}

		private void DeviceCollection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// While a scan runs, an empty collection does not yet mean there are no devices, so
			// the flag stays false until DeviceDiscoveryEnded settles it.
			ExecuteOnUIThread(() => { IsNoDevicesFound = DeviceCollection.Count == 0 && !CORIOdiscoverDeviceManager.DeviceScanInProgress; });
		}

		public ObservableCollection<DALTALINDeviceInfo> DeviceCollection
		{
			get { return Application.Devices; }
		}

		public List<string> SerialPorts
		{
			// Resolves the serial connection and builds a new list on every read;
			// RefreshDeviceList raises this property so that bound views fetch the current port
			// names.
			get { return Mvx.Resolve<ISerialConnection>().GetPortNames().ToList(); }
		}

		public string SelectedSerialPort
		{
			get { return _selectedSerialPort; }
			set
			{
				_selectedSerialPort = value;

				// Setting a non-null port clears SelectedDevice; that nested set passes null,
				// which skips its own clearing branch, so the two setters do not recurse.
				if (_selectedSerialPort != null)
				{
					SelectedDevice = null;

					RaisePropertyChanged("SelectedDevice");
				}
			}
		}

		public DALTALINDeviceInfo SelectedDevice
		{
			get { return _selectedDevice; }
			set
			{
				_selectedDevice = value;

				if (_selectedDevice != null)
				{
					SelectedSerialPort = null;

					RaisePropertyChanged("SelectedSerialPort");
				}
			}
		}

		[MvxCommand]
		public void RefreshDeviceList()
		{
			// Both flags are set before the scan is requested; DeviceDiscoveryEnded later clears
			// IsDiscoveringDevices and recomputes IsNoDevicesFound.
			IsDiscoveringDevices = true;
			IsNoDevicesFound = false;
			CORIOdiscoverDeviceManager.RequestDeviceScan();
			RaisePropertyChanged(nameof(SerialPorts));
		}

		[MvxCommand]
		public async Task EthernetItemSelectedChanged(object item)
		{
			// Any exception from the cast or the dialogs is caught and discarded, so the command's
			// task completes normally.
			try
			{
				DALTALINDeviceInfo device = item as DALTALINDeviceInfo;
				var loginToDeviceDialogViewModel =
					ObjectCreator.CreateAndStart<Dialogs.LoginToDeviceDialogViewModel>(new { host = device.IPAddress.ToString() });
				// The secure-connection flag is read from SelectedDevice, not from item, so
				// SelectedDevice is expected to be set before this command runs.
				loginToDeviceDialogViewModel.IsSecureConnection = SelectedDevice.IsSecureConnection;
				await InteractionService.ShowDialogAsync(loginToDeviceDialogViewModel);

				// The connect dialog opens only when the login dialog closed with its Login
				// button, and it reuses the host and username entered there.
				if (loginToDeviceDialogViewModel.Result == Dialogs.LoginToDeviceDialogButtons.Login)
				{
					var connectToDeviceDialogViewModel =
						ObjectCreator.CreateAndStart<Dialogs.ConnectToDeviceDialogViewModel>(new { host = loginToDeviceDialogViewModel
							.Host, username = loginToDeviceDialogViewModel.Username });
					await InteractionService.ShowDialogAsync(connectToDeviceDialogViewModel);
				}

				loginToDeviceDialogViewModel = null;
			}
			catch
			{
			}
		}

		[MvxCommand]
		public async Task SerialItemSelectedChanged(object item)
		{
			try
			{
				string portName = (string)item;
				var loginToDeviceDialogViewModel = ObjectCreator.CreateAndStart<Dialogs.LoginToDeviceDialogViewModel>(new { host = portName });
				await InteractionService.ShowDialogAsync(loginToDeviceDialogViewModel);

				if (loginToDeviceDialogViewModel.Result == Dialogs.LoginToDeviceDialogButtons.Login)
				{
					var connectToDeviceDialogViewModel = ObjectCreator.CreateAndStart<Dialogs.ConnectToDeviceDialogViewModel>(new { host = loginToDeviceDialogViewModel.Host, username = loginToDeviceDialogViewModel.Username });
					await InteractionService.ShowDialogAsync(connectToDeviceDialogViewModel);
				}

				loginToDeviceDialogViewModel = null;
			}
			catch
			{
			}
		}

		protected void ExecuteOnUIThread(Action action)
		{
			// Routes the action through InvokeOnMainThread so that property changes raised from
			// the event handlers reach bindings on the main thread.
			InvokeOnMainThread(action);
		}

		protected override void OnDisposeManaged()
		{
			// Both handlers are removed because the collection and the manager are shared and
			// would otherwise keep referencing this view model.
			DeviceCollection.CollectionChanged -= DeviceCollection_CollectionChanged;
			CORIOdiscoverDeviceManager.DeviceDiscoveryEnded -= CORIOdiscoverDeviceManager_DeviceDiscoveryEnded;
			base.OnDisposeManaged();
		}

		public bool IsNoDevicesFound
		{
			get { return isNoDevicesFound; }
			set
			{
				if (isNoDevicesFound != value)
				{
					isNoDevicesFound = value;
					RaisePropertyChanged(nameof(IsNoDevicesFound));
				}
			}
		}

		public bool IsDiscoveringDevices
		{
			get { return isDiscoveringDevices; }
			set
			{
				if (isDiscoveringDevices != value)
				{
					isDiscoveringDevices = value;
					RaisePropertyChanged(nameof(IsDiscoveringDevices));
				}
			}
		}
	}
}

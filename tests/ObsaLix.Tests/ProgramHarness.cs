using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Core.ViewModels;
using MvvmCross.Core.Views;
using MvvmCross.Platform;
using MvvmCross.Platform.Core;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core;
using ObsaLix.Core.CORIOdiscover;
using ObsaLix.Core.CORIOdiscover.Device;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.WPF.Networking;
using ObsaLix.WPF.Services;
using ObsaLix.WPF.Stores;
using ObsaLix.WPF.Stores.IO;

// The tests share the one Mvx container, so they run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace ObsaLix.Tests
{
    /// <summary>
    /// Starts the core as the WPF Setup does: a fresh container, the same registrations of the
    /// platform classes that touch no WPF type, the core App, then AppStart. Views records what is
    /// shown; Dialogs answers the dialogs as the test's user would.
    /// </summary>
    public class ProgramHarness
    {
        public RecordingDispatcher Views { get; } = new RecordingDispatcher();
        public TestInteractionService Dialogs { get; } = new TestInteractionService();
        public LoopbackDiscovery Discovery { get; } = new LoopbackDiscovery();

        public ProgramHarness()
        {
            MvxSimpleIoCContainer.Initialize();
            Mvx.RegisterSingleton<IMvxViewDispatcher>(Views);
            Mvx.RegisterSingleton<IMvxMainThreadDispatcher>(Views);
            Mvx.RegisterSingleton<IMvxMessenger>(new MvxMessenger());

            // Setup.InitializeFirstChance
            Mvx.RegisterType<IEthernetConnection, EthernetConnection>();
            Mvx.RegisterType<IWebSocketConnection, WebSocketConnection>();
            Mvx.RegisterType<ISerialConnection, SerialConnection>();
            Mvx.ConstructAndRegisterSingleton<IFileStore, FileStore>();

            new App().Initialize();

            // Setup.InitializeLastChance, with this test's dialogs and without the WPF clipboard
            Mvx.ConstructAndRegisterSingleton<IApplicationSettingsStore, ApplicationSettingsStore>();
            Mvx.RegisterSingleton<IInteractionService>(Dialogs);
            Mvx.ConstructAndRegisterSingleton<IApplicationService, ApplicationService>();
            Mvx.ConstructAndRegisterSingleton<IUsageReportingService, UsageReportingService>();
            Mvx.ConstructAndRegisterSingleton<IConsoleMessageService, ConsoleMessageService>();
            // The WPF discovery probes the /24 of every non-loopback address; tests look at 127.0.0.1 only.
            Mvx.RegisterSingleton<ICORIOdiscoverService>(Discovery);
            Mvx.ConstructAndRegisterSingleton<ITftpClientService, TftpClientService>();
            Mvx.ConstructAndRegisterSingleton<IUserCertificateInstallService, UserCertificateInstallService>();
            Mvx.ConstructAndRegisterSingleton<IProductService, ProductService>();
            Mvx.ConstructAndRegisterSingleton<IVendorService, VendorService>();
            Mvx.RegisterSingleton<IEncoder100Service>(ObjectCreator.Create<Encoder100Service>());
        }

        /// <summary>The program's start with these command-line arguments.</summary>
        public void Start(params string[] args) => Mvx.Resolve<IMvxAppStart>().Start(args);

        /// <summary>
        /// The program started, then Home's Connect to the stand-in (whose address the settings keep from an
        /// earlier login): the user logs in as the stand-in's user and Reads; returns on the landing wall editor.
        /// </summary>
        public Task<WallEditorPageViewModel> StartConnectedAndReadAsync() => StartConnectedAndReadAsync<WallEditorPageViewModel>();

        /// <summary>As StartConnectedAndReadAsync, for a device whose landing page is T.</summary>
        public async Task<T> StartConnectedAndReadAsync<T>()
        {
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DeviceLastConnectTo = "127.0.0.1";
            Start();
            Dialogs.Answer = async dialog =>
            {
                if (dialog is LoginToDeviceDialogViewModel login)
                {
                    login.Username = StandInDevice.DefaultUser;
                    login.Password = StandInDevice.DefaultPassword;
                    await login.RunAsync("Login");
                }
                else
                    await dialog.RunAsync("Read");
            };
            var landing = Views.WaitForAsync<T>();
            await ((HomePageViewModel)Views.CurrentPage).RunAsync("Connect");
            return await landing;
        }
    }

    /// <summary>
    /// Stands for the WPF presenter and main view: loads each requested view model (an interface
    /// as the one registered for it), records it, and tells the page left and the page shown.
    /// </summary>
    public class RecordingDispatcher : IMvxViewDispatcher
    {
        private readonly List<Tuple<Type, TaskCompletionSource<IMvxViewModel>>> _waiters = new List<Tuple<Type, TaskCompletionSource<IMvxViewModel>>>();

        public List<IMvxViewModel> Shown { get; } = new List<IMvxViewModel>();
        public List<MvxPresentationHint> Hints { get; } = new List<MvxPresentationHint>();
        public IMvxPageViewModel CurrentPage { get; private set; }

        public bool ShowViewModel(MvxViewModelRequest request)
        {
            if (request.ViewModelType.IsInterface)
                request = new MvxViewModelRequest(Mvx.Resolve(request.ViewModelType).GetType());
            var viewModel = Mvx.Resolve<IMvxViewModelLoader>().LoadViewModel(request);
            Shown.Add(viewModel);
            if (viewModel is IMvxPageViewModel page)
            {
                CurrentPage?.NavigatingFrom();
                CurrentPage = page;
                page.NavigatingTo();
            }
            foreach (var waiter in _waiters.FindAll(w => w.Item1.IsInstanceOfType(viewModel)))
            {
                _waiters.Remove(waiter);
                waiter.Item2.SetResult(viewModel);
            }
            return true;
        }

        /// <summary>The next view model of type T shown after this call.</summary>
        public async Task<T> WaitForAsync<T>(int timeoutMs = 10000)
        {
            var waiter = Tuple.Create(typeof(T), new TaskCompletionSource<IMvxViewModel>());
            _waiters.Add(waiter);
            if (await Task.WhenAny(waiter.Item2.Task, Task.Delay(timeoutMs)) != waiter.Item2.Task)
                throw new TimeoutException(typeof(T).Name + " was not shown");
            return (T)waiter.Item2.Task.Result;
        }

        public bool ChangePresentation(MvxPresentationHint hint)
        {
            Hints.Add(hint);
            return true;
        }

        public bool RequestMainThreadAction(Action action)
        {
            action();
            return true;
        }
    }

    /// <summary>
    /// Stands for the WPF dialogs: each dialog is shown as the WPF service shows it, and Answer
    /// plays the user (it runs the dialog's commands, see RunAsync) until the dialog completes.
    /// </summary>
    public class TestInteractionService : IInteractionService
    {
        public Func<BaseDialogViewModel, Task> Answer { get; set; } = dialog => throw new InvalidOperationException("No answer for " + dialog.GetType().Name);
        /// <summary>The path picked in an open or save box with this title, or null to cancel.</summary>
        public Func<string, string> PickFile { get; set; } = title => null;
        public Func<string, bool> Confirm { get; set; } = message => false;
        public List<BaseDialogViewModel> Shown { get; } = new List<BaseDialogViewModel>();

        public bool TrySelectSingleFileLoad(ref string filename, string initialDirectory, string title, string filter = "") => Pick(ref filename, title);

        public bool TrySelectSingleFileSave(ref string filename, string initialDirectory, string title, string filter = "") => Pick(ref filename, title);

        private bool Pick(ref string filename, string title)
        {
            var picked = PickFile(title);
            filename = picked ?? filename;
            return picked != null;
        }

        public bool ConfirmDialogBox(string title, string message) => Confirm(message);

        public async Task<TResult> ShowDialogAsync<TResult>(BaseDialogViewModel<TResult> viewmodel) where TResult : struct
        {
            Shown.Add(viewmodel);
            viewmodel.NavigatingTo();
            await Answer(viewmodel);
            var result = await viewmodel.WaitForCompletionAsync();
            viewmodel.NavigatingFrom();
            return result;
        }

        public void ShowProgressDialog(ProgressDialogViewModel progressvm)
        {
            Shown.Add(progressvm);
            progressvm.NavigatingTo();
            progressvm.WaitForCompletionAsync().ContinueWith(t => progressvm.NavigatingFrom());
        }

        public Task<MessageDialogButtons> ShowMessageDialogAsync(string title, string message, MessageDialogOptions buttonOptions, DialogSettings settings = null)
        {
            // The container is shared: an earlier test's program, its device gone with that test, tells of its
            // disconnection late. While this test's program is not the one disconnected, that notice is not its own.
            if (title == "Disconnected from your device" && !(Mvx.Resolve<IDeviceManagerService>().DeviceContext.State is ObsaLix.Core.Contexts.DeviceStates.DeviceDisconnectedWithReasonState))
                return Task.FromResult(MessageDialogButtons.Affirmative);
            var viewmodel = ObjectCreator.Create<MessageDialogViewModel>();
            viewmodel.Settings = settings ?? new DialogSettings();
            viewmodel.Message = message;
            viewmodel.Title = title;
            viewmodel.ButtonOptions = buttonOptions;
            return ShowDialogAsync(viewmodel);
        }
    }

    public static class ViewModelCommands
    {
        /// <summary>Runs the view model's command as a click (or binding) does, to its end.</summary>
        public static Task RunAsync(this BaseViewModel viewModel, string command, object parameter = null)
        {
            var toRun = viewModel.Commands[command];
            if (toRun is MvxAsyncCommandBase asyncCommand)
                return asyncCommand.ExecuteAsync(parameter);
            toRun.Execute(parameter);
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// Discovery pointed at the stand-in: a scan finds 127.0.0.1 when its command port answers, as the WPF
    /// DALTALINDeviceManager does for the addresses around the local ones.
    /// </summary>
    public class LoopbackDiscovery : ICORIOdiscoverService, ICORIOdiscoverDeviceManager
    {
        public ICORIOdiscoverDeviceManager CORIOdiscoverDeviceManager => this;
        public bool DeviceScanInProgress { get; private set; }
        public event EventHandler DeviceDiscoveryEnded;
        public void BeginDeviceManagement() => RequestDeviceScan();
        public void RequestDeviceScan() => DeviceScanInProgress = true;
        public void StopDeviceManagement() => DeviceScanInProgress = false;

        public void End()
        {
            var devices = Mvx.Resolve<IApplicationService>().Devices;
            devices.Clear();
            using (var probe = new System.Net.Sockets.TcpClient())
                if (probe.ConnectAsync(IPAddress.Loopback, 10001).Wait(1000))
                    devices.Add(new DALTALINDeviceInfo { IPAddress = IPAddress.Loopback });
            DeviceScanInProgress = false;
            DeviceDiscoveryEnded?.Invoke(this, EventArgs.Empty);
        }
    }
}

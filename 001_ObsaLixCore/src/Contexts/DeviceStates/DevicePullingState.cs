/*
 * Reads the configuration from the connected device. On entry it shows a progress dialog and
 * builds a fresh configuration from the current product. It pulls device data into that
 * configuration, loads it through the configuration service, reports device identity fields as
 * usage, and then switches to the logged-in state. Cancellation also returns to logged-in, while
 * timeouts and other failures switch to a disconnected-with-reason state. All three failure paths
 * rethrow. CancelAsync works only while the pull's token source exists.
 */
using MvvmCross.Platform;
using System;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    // Read firmware configuration from device
    public class DevicePullingState : DeviceStateBase
    {
        /// <summary>
        /// Non-null only while OnEnterAsync runs, so CancelAsync has nothing to cancel at other
        /// times.
        /// </summary>
        CancellationTokenSource _pullCT;

        public override DeviceState DeviceState { get; } = DeviceState.Pulling;

        public DevicePullingState(DeviceStateBase state)
            : base(state.DeviceContext)
        {
            CanCancelAsync = true;
        }

        protected override async Task OnEnterAsync()
        {
            var interactionService = Mvx.Resolve<IInteractionService>();
            var usageReportingService = Mvx.Resolve<IUsageReportingService>();
            var configurationService = Mvx.Resolve<IConfigurationService>();
            var productService = Mvx.Resolve<IProductService>();

            try
            {
                this._pullCT = new CancellationTokenSource();
                // The using block disposes the progress view model before any catch block runs, so
                // the dialog is released before a failure changes state.
                using (var vm = ObjectCreator.CreateAndStart<ProgressDialogViewModel>(null))
                {
                    vm.Title = "Reading Configuration";
                    vm.Message = $"Please wait while we read the\nconfiguration from your device\n\nHost: {DeviceContext.Device.Connection.Name}\nUsername: {DeviceContext.Device.LoggedInUser}";
                    interactionService.ShowProgressDialog(vm);
                    vm.Status = "Reading...";

                    DeviceContext.Device.Configuration = productService.Product.CreateConfiguration() as CORIOmaster;
                    // Only the pull observes the token. Once PullAsync returns, the load and usage
                    // reporting run even if cancellation is requested.
                    await DeviceContext.Device.PullAsync(this._pullCT.Token);

                    vm.Status = "Loading...";
                    await configurationService.LoadAsync(DeviceContext.Device.Configuration);

                    usageReportingService.ReportUsage("DeviceAPIVersion",
                        DeviceContext.Device.Configuration.SystemSettings.API_Version.ToString());
                    usageReportingService.ReportUsage("DeviceModelName",
                        DeviceContext.Device.Configuration.SystemSettings.Model_Name);
                    usageReportingService.ReportUsage("DeviceSerialNumber",
                        DeviceContext.Device.Configuration.SystemSettings.Model_Number);
                    usageReportingService.ReportUsage("DeviceFirmwareName",
                        DeviceContext.Device.Configuration.SystemSettings.Software_Name);
                    usageReportingService.ReportUsage("DeviceFirmwareVersion",
                        DeviceContext.Device.Configuration.SystemSettings.Software_Version);

                    // On success, the state changes inside the using block, before the progress
                    // view model is disposed.
                    this.DeviceContext.ChangeState(new DeviceLoggedInState(this));
                }
            }
            catch (OperationCanceledException)
            {
                this.DeviceContext.ChangeState(new DeviceLoggedInState(this));
                // The exception is rethrown after the state change, so the caller that entered
                // this state still sees the failure.
                throw;
            }
            catch (TimeoutException e)
            {
                // The timeout is wrapped in a TimeoutReason, which the disconnected state prints
                // in its dialog and ToString.
                DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(e)));
                throw;
            }
            catch (Exception e)
            {
                this.DeviceContext.ChangeState(new DeviceDisconnectedWithReasonState(this, new GeneralReason(e)));
                throw;
            }
            finally
            {
                // Clearing the source makes a later CancelAsync a no-op.
                this._pullCT = null;
            }
        }

        public override async Task CancelAsync()
        {
            // This method contains no await, so it completes synchronously once cancellation has
            // been signalled.
            this._pullCT?.Cancel();
        }
    }
}

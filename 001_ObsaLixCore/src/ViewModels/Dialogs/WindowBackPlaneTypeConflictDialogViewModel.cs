/*
 * Dialog view model for resolving a difference between two backplane variants, held in LocalType
 * and DeviceType. Start sets the title. Each of the three commands reports its own usage event and
 * then completes the dialog with Local, Device or Cancel.
 */
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.Model.WindowBackPlanes;
using ObsaLix.Core.Devices;
namespace ObsaLix.Core.ViewModels.Dialogs
{
    /// <summary>
    /// Result values passed to Completed, one for each command below.
    /// </summary>
    public enum WindowBackPlaneTypeConflictDialogButtons
    {
        Local,
        Device,
        Cancel
    }

    public class WindowBackPlaneTypeConflictDialogViewModel : BaseDialogViewModel<WindowBackPlaneTypeConflictDialogButtons>
    {
        public WindowBackPlaneVariant LocalType
        {
            get;
            set;
        }

        public WindowBackPlaneVariant DeviceType
        {
            get;
            set;
        }

        /// <summary>
        /// ShowCancel defaults to true. CancelAsync completes with Cancel whatever its value.
        /// </summary>
        public bool ShowCancel { get; set; } = true;
        public override void Start()
        {
            base.Start();
            Title = "Window Configuration Difference";
        }

        [MvxCommand("Local")]
        public async Task LocalAsync()
        {
            UsageReporting.ReportUsage("WindowBackPlaneTypeConflictDialog_Local", "");
            Completed(WindowBackPlaneTypeConflictDialogButtons.Local);
        }

        [MvxCommand("Device")]
        public async Task DeviceAsync()
        {
            UsageReporting.ReportUsage("WindowBackPlaneTypeConflictDialog_Device", "");
            Completed(WindowBackPlaneTypeConflictDialogButtons.Device);
        }

        [MvxCommand("Cancel")]
        public async Task CancelAsync()
        {
            UsageReporting.ReportUsage("WindowBackPlaneTypeConflictDialog_Cancel", "");
            Completed(WindowBackPlaneTypeConflictDialogButtons.Cancel);
        }
    }
}

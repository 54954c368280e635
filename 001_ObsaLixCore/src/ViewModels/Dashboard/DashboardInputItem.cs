/*
 * Wraps one video input connector as a bindable item with a selection state, which starts at -1
 * until it is first set.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dashboard
{
    public class DashboardInputItem : BaseViewModel
    {
        private int _currentState = -1;

        public VideoInputConnector Input { get; set; }

        public DashboardInputItem(VideoInputConnector input)
        {
            this.Input = input;
        }

        public int CurrentState
        {
            get { return _currentState; }
            // Reports usage on every assignment, even an unchanged value, before storing and
            // notifying.
            set
            {
                (Mvx.Resolve<IUsageReportingService>())?.ReportUsage("Dashboard_SelectInput", $"{Input} {value}");
                _currentState = value;
                this.RaisePropertyChanged(nameof(CurrentState));
            }
        }

    }
}

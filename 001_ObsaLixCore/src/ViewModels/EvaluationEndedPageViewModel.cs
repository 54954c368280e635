/*
 * Page view model that reports an EvaluationEnded usage event when started.
 */
namespace ObsaLix.Core.ViewModels
{
    public class EvaluationEndedPageViewModel : BasePageViewModel
    {
        public override void Start()
        {
            UsageReporting.ReportUsage("EvaluationEnded", "");
        }
    }
}

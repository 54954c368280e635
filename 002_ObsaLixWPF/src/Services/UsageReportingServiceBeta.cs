/*
 * A usage reporter that always tracks and ignores the application setting, so every event is
 * written.
 */
using ObsaLix.Core.Services;

namespace ObsaLix.WPF.Services
{
    public class UsageReportingServiceBeta : UsageReportingService
    {
        public override bool ShouldTrackUsage => true;

        public UsageReportingServiceBeta(IApplicationService applicationService) : base(applicationService) { }
    }
}

/*
 * Marks session start and end, and reports feature use with an optional message.
 */
namespace ObsaLix.Core.Services
{
    public interface IUsageReportingService
    {
		void SessionStarted();
		void SessionEnded();
		void ReportUsage(string featureID, string message = "");
    }
}

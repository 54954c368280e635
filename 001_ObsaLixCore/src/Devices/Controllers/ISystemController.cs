/*
 * Device-wide operations: batching, API version query, saving settings, SD card backup and
 * restore, settings restore and clear, restart and standby.
 */
using System;
using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public interface ISystemController : IController, IPushable, IPullable
    {
        /// <summary>
        /// StartBatchAsync pairs with EndBatchAsync; bypassRules defaults to true.
        /// </summary>
        Task StartBatchAsync(bool bypassRules = true);
        Task EndBatchAsync();
        Task<Version> GetAPIVersion();
        Task SaveSystemSettings();
        Task BackupToSDCardAsync();
        Task RestoreFromSDCardAsync();
        Task RestoreSettingsAsync();
        Task ClearSettingsAsync();
        Task RestartUnit();
        Task SaveLiveConfig();
        Task SaveAllSettings();
        Task EnterStandbyAsync();
        Task ExitStandbyAsync();
    }
}

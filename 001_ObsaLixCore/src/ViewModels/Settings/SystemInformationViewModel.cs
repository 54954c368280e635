/*
 * Exposes read-only system details for display. Model, serial, API and firmware values come from
 * the configuration's SystemSettings. The application version comes from Application. Each getter
 * reads its source on every access, so nothing is cached.
 */
using System;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class SystemInformationViewModel : BaseSettingsPageViewModel
    {
        public string ModelName
        {
            get { return ConfigurationService.Configuration.SystemSettings.Model_Name; }
        }

        public string ModelNumber
        {
            get { return ConfigurationService.Configuration.SystemSettings.Model_Number; }
        }

        public string SerialNumber
        {
            get { return ConfigurationService.Configuration.SystemSettings.Serial_Number; }
        }

        public Version APIVersion
        {
            get { return ConfigurationService.Configuration.SystemSettings.API_Version; }
        }

        public string FirmwareVersion
        {
            get { return ConfigurationService.Configuration.SystemSettings.Software_Version; }
        }

        public string FirmwareDate
        {
            get { return ConfigurationService.Configuration.SystemSettings.Software_Date; }
        }

        /// <summary>
        /// Unlike the other properties, this describes the running application rather than the
        /// device configuration.
        /// </summary>
        public Version ApplicationVersion
        {
            get { return Application.ApplicationVersion; }
        }
    }
}

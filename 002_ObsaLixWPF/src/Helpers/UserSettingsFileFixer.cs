using System.Configuration;
using System.IO;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// Deletes a user settings file that cannot be read, so the settings start again from their
    /// defaults instead of failing.
    /// </summary>
    public class UserSettingsFileFixer
    {
        public void CheckSettings()
        {
            try
            {
                ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.PerUserRoamingAndLocal);
            }
            catch (ConfigurationErrorsException e)
            {
                File.Delete(e.Filename);
            }
        }
    }
}

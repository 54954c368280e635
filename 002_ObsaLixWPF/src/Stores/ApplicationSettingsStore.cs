/*
 * Stores the application settings as XML in the user's isolated storage for this assembly, with
 * one backup copy. Saving first copies the current file to the backup name and then overwrites it.
 * Loading falls back to that backup and, failing that, to a freshly created ApplicationSettings,
 * so LoadSettings never returns null.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores;
using System.IO;
using System.IO.IsolatedStorage;
using System.Xml.Serialization;

namespace ObsaLix.WPF.Stores
{
    public class ApplicationSettingsStore : IApplicationSettingsStore
    {
        private readonly string SettingsFilename = "ObsaLixSystemSettings.xml";

        /// <summary>
        /// For example, ObsaLixSystemSettings.xml.1.
        /// </summary>
        private string BackupSettingsFilename
        {
            get { return this.SettingsFilename + ".1"; }
        }

        public void SaveSettings(IApplicationSettings appSettings)
        {
            IsolatedStorageFile s = IsolatedStorageFile.GetUserStoreForAssembly();
            //make a backup
            if (s.FileExists(this.SettingsFilename))
                s.CopyFile(this.SettingsFilename, this.BackupSettingsFilename, true);

            // Serializes with the runtime type of the object passed in; errors are not caught here
            // and reach the caller, which is the settings-changed handler in ApplicationService.
            XmlSerializer serializer = new XmlSerializer(appSettings.GetType());
            using (var stream = new IsolatedStorageFileStream(SettingsFilename, FileMode.Create, s))
            {
                serializer.Serialize(stream, appSettings);
            }
        }

        public IApplicationSettings LoadSettings()
        {
            IsolatedStorageFile s = IsolatedStorageFile.GetUserStoreForAssembly();
            ApplicationSettings appSettings = null;

            try
            {
                // If the main file is missing or unreadable, the backup is copied over it and
                // loaded again, so a good backup also repairs the main file.
                if (!this.TryLoadSettings(s, this.SettingsFilename, out appSettings))
                {
                    //try to use the backup one:
                    if (s.FileExists(this.BackupSettingsFilename))
                        s.CopyFile(this.BackupSettingsFilename, this.SettingsFilename, true);

                    //try again
                    this.TryLoadSettings(s, this.SettingsFilename, out appSettings);
                }
            }
            catch
            {
            }

            if (appSettings == null)
                appSettings = ObjectCreator.Create<ApplicationSettings>();

            return appSettings;
        }

        private bool TryLoadSettings(IsolatedStorageFile s, string filename, out ApplicationSettings appSettings)
        {
            appSettings = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(ApplicationSettings));
                using (var stream = new IsolatedStorageFileStream(filename, FileMode.Open, s))
                {
                    // When the XML is not an ApplicationSettings, as yields null but the method
                    // still returns true, so no backup is tried and LoadSettings ends with
                    // defaults.
                    appSettings = ser.Deserialize(stream) as ApplicationSettings;
                }

                return true;
            }
            catch
            {
                //error handled by a return value of false
            }
            return false;
        }
    }
}

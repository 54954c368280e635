/*
 * Loads the user's application settings at construction and saves them back on every change event.
 * Windows suspend and resume notifications are forwarded to the MvvmCross messenger. The service
 * also reports the entry assembly version, converts between wall pixels and display units through
 * an injected provider using the current settings, and opens help files with their associated
 * program.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Globalization;
using System.Collections.ObjectModel;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores;
using ObsaLix.Core.Model;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.CORIOdiscover.Device;
using ObsaLix.Core.Providers;
using MvvmCross.Plugins.Messenger;
using Microsoft.Win32;

namespace ObsaLix.WPF.Services
{
    public class ApplicationService : IApplicationService
    {
        public ObservableCollection<DALTALINDeviceInfo> Devices { get; } = new ObservableCollection<DALTALINDeviceInfo>();
        private IMvxMessenger _messenger;
        private IApplicationSettingsStore _appSettingsStore;

        /// <summary>
        /// IMvxMessenger and IApplicationSettingsStore are both resolved here, so they must already
        /// be registered; Setup registers the settings store just before this service.
        /// </summary>
        public ApplicationService()
        {
            _messenger = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger>();
            _appSettingsStore = MvvmCross.Platform.Mvx.Resolve<IApplicationSettingsStore>();
            this.ApplicationSettings = _appSettingsStore.LoadSettings();
            this.ApplicationSettings.ApplicationSettingsChanged += this.ApplicationSettings_ApplicationSettingsChanged;
            if (OperatingSystem.IsWindows())
                SystemEvents.PowerModeChanged += this.SystemEvents_PowerModeChanged;
        }

        private void ApplicationSettings_ApplicationSettingsChanged(object sender, EventArgs e)
        {
            _appSettingsStore.SaveSettings(ApplicationSettings);
        }

        /// <summary>
        /// Only Resume and Suspend are published; any other power mode, such as a status change,
        /// returns without sending a message.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            ObsaLix.Core.Services.PowerModes mode = ObsaLix.Core.Services.PowerModes.Resume;
            switch (e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    mode = ObsaLix.Core.Services.PowerModes.Resume;
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    mode = ObsaLix.Core.Services.PowerModes.Suspend;
                    break;
                default:
                    return;
            }
            _messenger?.Publish<PowerModeChangedMesssage>(new PowerModeChangedMesssage(this, mode));
        }

        public Version ApplicationVersion
        {
            get
            {
                // Setup checks the Build part of this value: Build 1 selects the beta usage
                // reporting service.
                return Assembly.GetEntryAssembly().GetName().Version;
            }
        }

        public IDictionary<string, string> AppSettings { get; set; }

        public IApplicationSettings ApplicationSettings { get; set; }

        /// <summary>
        /// Filled by property injection after construction, which Setup enables for [MvxInject], so
        /// it cannot be used inside the constructor.
        /// </summary>
        [MvxInject]
        public IDisplayUnitsProvider DisplayUnitsProvider { get; set; }

        /// <summary>
        /// Both conversions read EditorPixelMode and EditorDisplayUnits at call time, so a change
        /// to the settings takes effect on the next conversion.
        /// </summary>
        public double WallPixelsToDisplayUnits(int wallPixels)
        {
            return DisplayUnitsProvider.WallPixelsToDisplayUnits(wallPixels, this.ApplicationSettings.EditorPixelMode, this.ApplicationSettings.EditorDisplayUnits);
        }

        public int DisplayUnitsToWallPixels(double displayUnits, CultureInfo culture)
        {
            return DisplayUnitsProvider.DisplayUnitsToWallPixels(displayUnits, this.ApplicationSettings.EditorPixelMode, this.ApplicationSettings.EditorDisplayUnits, culture);
        }

        /// <summary>
        /// A missing file is ignored: nothing is started and no error is raised.
        /// </summary>
        public void OpenHelp(string pathToHelpFile)
        {
            FileInfo fi = new FileInfo(pathToHelpFile);
            // On .NET (unlike .NET Framework) only shell execution opens a document with its program.
            if (fi.Exists)
                Process.Start(new ProcessStartInfo(fi.FullName) { UseShellExecute = true });
        }
    }
}

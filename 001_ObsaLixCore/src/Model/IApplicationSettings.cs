/*
 * Application settings with a change event: editor pixel mode and units, dashboard execution mode,
 * recent files, last-used connection details, language, log limit, usage tracking and secure
 * connection.
 */
using System;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Model
{
    public interface IApplicationSettings
    {
        event EventHandler ApplicationSettingsChanged;

        PixelMode EditorPixelMode { get; set; }

        DashboardExecutionMode DashboardExecutionMode { get; set; }

        DisplayUnits EditorDisplayUnits { get; set; }

        RecentFilesCollection RecentFiles { get; set; }

        string ConnectToSerialDeviceLastPortName { get; set; }

        string ConnectToDeviceLastUsername { get; set; }

        string DeviceLastConnectTo { get; set; }

        string DefaultLanguage { get; set; }

        /// <summary>
        /// An unsigned int, so the limit cannot be negative.
        /// </summary>
        uint MaxLogMessages { get; set; }

        bool ShouldTrackUsage { get; set; }

        bool IsSecureConnection { get; set; }
    }
}

/*
 * Holds user application settings and raises one ApplicationSettingsChanged event for any change.
 * That event fires for every PropertyChanged on the object and for any change to the recent-files
 * list, as long as that list is attached through its setter. The editor pixel mode and display
 * units are linked: switching to Canvas mode forces canvas-point units and remembers the previous
 * units, and switching back restores them. A pixel mode change is also published on the messenger
 * resolved at construction time.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Xml.Serialization;

namespace ObsaLix.Core.Services
{
    public class ApplicationSettings : MvxModel, IApplicationSettings
    {
        public event EventHandler ApplicationSettingsChanged;
        private void RaiseApplicationSettingsChanged()
        {
            // Copy to a temporary variable to be thread-safe.
            this.ApplicationSettingsChanged?.Invoke(this, EventArgs.Empty);
        }

        private IMvxMessenger _messenger;
        /// <summary>
        /// Field initialisers give first-run defaults: usage tracking off, 10000 log messages, and
        /// a default device address.
        /// </summary>
        private bool _shouldTrackUsage = false;
        private uint _maxLogMessages = 10000;
        private string _defaultLanguage;
        private string _deviceLastConnectTo = "192.168.0.10";
        private string _connectToDeviceLastUsername;
        private string _connectToSerialDeviceLastPortName;

        private DisplayUnits _editorDisplayUnits;
        private PixelMode _editorPixelMode;
        /// <summary>
        /// Holds the last display units other than CanvasPoints, so they can be restored when
        /// Canvas pixel mode is left.
        /// </summary>
        private DisplayUnits _previouseDisplayUnits;
        /// <summary>
        /// Nothing in the shown code assigns this readonly field, so it holds
        /// default(DisplayUnits).
        /// </summary>
        readonly DisplayUnits DefaultDisplayUnits;
        private DashboardExecutionMode _dashboardExecutionMode;

        private bool _isSecureConnection = false;
        private RecentFilesCollection _recentFiles;

        public ApplicationSettings()
        {
            // The messenger is resolved from the Mvx container, so that container must be set up
            // before this object is built.
            this._messenger = Mvx.Resolve<IMvxMessenger>();
            // Every property raised through Set triggers ApplicationSettingsChanged via this
            // handler.
            this.PropertyChanged += ApplicationSettings_PropertyChanged;
        }

        private void ApplicationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.RaiseApplicationSettingsChanged();
        }

        public void Create()
        {
            this.RecentFiles = new RecentFilesCollection();
            // Changes to the list itself raise the event too: the RecentFiles setter subscribes, so
            // this holds for settings read back from the store as well.
        }

        private void RecentFiles_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.RaiseApplicationSettingsChanged();
        }

        public bool ShouldTrackUsage
        {
            get => _shouldTrackUsage;
            set => Set(ref _shouldTrackUsage, value);
        }
        public uint MaxLogMessages
        {
            get => _maxLogMessages;
            set => Set(ref _maxLogMessages, value);
        }

        public string DefaultLanguage
        {
            get => _defaultLanguage;
            set => Set(ref _defaultLanguage, value);
        }

        public string DeviceLastConnectTo { get => _deviceLastConnectTo; set => Set(ref _deviceLastConnectTo, value); }
        public string ConnectToDeviceLastUsername
        {
            get => _connectToDeviceLastUsername;
            set => Set(ref _connectToDeviceLastUsername, value);
        }
        public string ConnectToSerialDeviceLastPortName
        {
            get => _connectToSerialDeviceLastPortName;
            set => Set(ref _connectToSerialDeviceLastPortName, value);
        }

        public RecentFilesCollection RecentFiles
        {
            get => _recentFiles;
            set
            {
                // The old list is unhooked before it is replaced, so it no longer raises the
                // event; this setter does not call Set, so assigning a new list raises no
                // PropertyChanged of its own.
                if (_recentFiles != null) _recentFiles.CollectionChanged -= RecentFiles_CollectionChanged;
                _recentFiles = value;
                if (_recentFiles != null) _recentFiles.CollectionChanged += RecentFiles_CollectionChanged;
            }
        }

        /// <summary>
        /// Any non-canvas value assigned here is also remembered as the previous units.
        /// </summary>
        public DisplayUnits EditorDisplayUnits
        {
            get => _editorDisplayUnits; set
            {
                this.Set(ref _editorDisplayUnits, value);
                if (_editorDisplayUnits != DisplayUnits.CanvasPoints)
                {
                    this._previouseDisplayUnits = _editorDisplayUnits;
                }
            }
        }

        /// <summary>
        /// Trace: with units Pixels, setting Canvas saves Pixels and switches units to
        /// CanvasPoints; setting a non-canvas mode then restores Pixels. If the saved value were
        /// CanvasPoints, DefaultDisplayUnits is used instead. This logic runs even when Set finds
        /// the mode unchanged.
        /// </summary>
        public PixelMode EditorPixelMode
        {
            get => _editorPixelMode;
            set
            {
                this.Set(ref this._editorPixelMode, value);

                if (_editorPixelMode == PixelMode.Canvas)
                {
                    if (this.EditorDisplayUnits != DisplayUnits.CanvasPoints)
                    {
                        this._previouseDisplayUnits = this.EditorDisplayUnits;
                    }
                    this.EditorDisplayUnits = DisplayUnits.CanvasPoints;
                }
                else
                {
                    if (this._previouseDisplayUnits == DisplayUnits.CanvasPoints)
                        this.EditorDisplayUnits = this.DefaultDisplayUnits;
                    else
                        this.EditorDisplayUnits = this._previouseDisplayUnits;
                }
                // Published after the display units are updated, so subscribers see the final
                // units.
                this._messenger?.Publish<EditorPixelModeChangedMessage>(new EditorPixelModeChangedMessage(this));
            }
        }

        public DashboardExecutionMode DashboardExecutionMode
        {
            get => _dashboardExecutionMode; set => Set(ref _dashboardExecutionMode, value);
        }

        public bool IsSecureConnection { get => this._isSecureConnection; set => this.Set(ref this._isSecureConnection, value); }
    }
}

/*
 * Time settings page that edits a working TimeSettings object (CopyTimeSettings) through NewTime
 * and NtpIpAddress and shows a running device clock in CurrentTime. On navigation the time is
 * refreshed from the device once, then advanced locally every 5 s from a Stopwatch instead of
 * polling the device. Save copies edits into the shared configuration, pushes and saves them on
 * the device, then restarts the clock; Cancel copies the configuration back over the edits. Create
 * must run first, because nearly every member reads CopyTimeSettings, _sw or _timer. AcceptChanges
 * and HasChanges decide whether Save or Cancel do anything.
 */
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using MvvmCross.Core.ViewModels;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class TimeSettingsViewModel : BaseSettingsPageViewModel
    {
        #region Fields
        private Stopwatch _sw;
        private Timer _timer;
        /// <summary>
        /// Device time at the last refresh; each tick adds the stopwatch's elapsed time to it.
        /// </summary>
        private DateTime _originalTime;
        private DateTime _currentTime;
        #endregion

        #region Properties
        public TimeSettings CopyTimeSettings { get; private set; }

        public DateTime CurrentTime
        {
            get { return _currentTime; }
            private set
            {
                _currentTime = value;
                RaisePropertyChanged(nameof(CurrentTime));
            }
        }

        public DateTime NewTime
        {
            get
            {
                DateTime result;
                // TryParse uses the current culture; on failure result stays default(DateTime), so
                // an unparseable string shows as year 1, Jan 1.
                DateTime.TryParse(CopyTimeSettings.CurrentTime, out result);
                return result;
            }
            set
            {
                // Year/month/day with a 24-hour clock; the escaped slashes stay literal instead of
                // becoming the culture's date separator.
                CopyTimeSettings.CurrentTime = value.ToString("yyyy\\/MM\\/dd HH:mm:ss");
                RaisePropertyChanged(nameof(NewTime));
            }
        }

        public string NtpIpAddress
        {
            get { return CopyTimeSettings.NtpSettings.IPAddress; }
            set
            {
                // Accepts four dot-separated octets from 0 to 255 with no leading zeros, so "01"
                // or "256" in any part is rejected. A null value makes Regex.IsMatch throw.
                if (System.Text.RegularExpressions.Regex.IsMatch(value, @"^(?:(?:\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])\.){3}(?:\d|[1-9]\d|1\d\d|2[0-4]\d|25[0-5])$"))
                {
                    RemoveError(nameof(NtpIpAddress));
                    CopyTimeSettings.NtpSettings.IPAddress = value;
                }
                else
                {
                    // The rejected value is not stored; raising the change below makes a bound
                    // view re-read the last valid address.
                    AddError($"IP Address ({value}) is not correctly formatted.", nameof(NtpIpAddress));
                }
                RaisePropertyChanged(nameof(NtpIpAddress));
            }
        }

        public bool IsRtcPresent
        {
            get { return CopyTimeSettings.IsRtcPresent; }
        }

        public override bool ShowSaveButton
        {
            get { return true; }
        }
        #endregion

        public void Create(TimeSettings item)
        {
            CopyTimeSettings = item;
            // Sets the current state as the baseline, so HasChanges reports only edits made after
            // this.
            CopyTimeSettings.AcceptChanges();
            _sw = new Stopwatch();
            _timer = new Timer();
            // 5000 ms between ticks.
            _timer.Interval = TimeSpan.FromSeconds(5).TotalMilliseconds;
            _timer.Elapsed += _timer_Tick;
            // A device without a clock reports no time to show.
            if (IsRtcPresent)
                CurrentTime = DateTime.Parse(CopyTimeSettings.CurrentTime);
        }

        private async Task StartCurrentTimeTimer()
        {
            // After the device time is requested, the configuration's TimeSettings are copied over
            // the working copy and the baseline is reset, which discards any unsaved edits.
            await DeviceManagerService.DeviceContext.UpdateTimeAsync();
            UpdateSettingsValues(ConfigurationService.Configuration.TimeSettings, CopyTimeSettings);
            CopyTimeSettings.AcceptChanges();
            CurrentTime = DateTime.Parse(CopyTimeSettings.CurrentTime);
            _originalTime = CurrentTime;
            RaisePropertyChanged(nameof(NewTime));
            // Restart zeroes the stopwatch so elapsed time is measured from the freshly read
            // anchor.
            _sw.Restart();
            _timer.Start();
        }

        private void _timer_Tick(object sender, EventArgs e)
        {
            // A tick that arrives after StopCurrentTimeTimer finds the stopwatch stopped and
            // leaves the clock alone.
            if (_sw.IsRunning)
            {
                TimeSpan deviceTimePassed = _sw.Elapsed;
                // E.g. anchor 12:00:00 and 15 s elapsed after three ticks gives 12:00:15.
                this.CurrentTime = this._originalTime.Add(deviceTimePassed);
                RaisePropertyChanged(nameof(CurrentTime));
            }
        }

        private void StopCurrentTimeTimer()
        {
            // _sw is null only before Create or after disposal.
            if (_sw != null)
            {
                _sw.Stop();
                _timer.Stop();
            }
        }

        protected override void OnNavigatingTo()
        {
            if (IsRtcPresent)
                StartCurrentTimeTimer().Forget();
        }

        protected override void OnNavigatingFrom()
        {
            StopCurrentTimeTimer();
        }

        protected override void OnDisposeManaged()
        {
            _sw = null;
            // The handler is detached before the references are dropped; base.OnDisposeManaged
            // then removes the message and device subscriptions.
            _timer.Elapsed -= _timer_Tick;
            _timer = null;
            base.OnDisposeManaged();
        }

        public override async Task SaveSettings()
        {
            if (IsRtcPresent && CopyTimeSettings.HasChanges())
            {
                // The clock stops first so a tick cannot overwrite CurrentTime while the edited
                // time is being applied.
                StopCurrentTimeTimer();
                DateTime time;
                if (DateTime.TryParse(CopyTimeSettings.CurrentTime, out time))
                {
                    this.CurrentTime = time;
                }
                UpdateSettingsValues(CopyTimeSettings, ConfigurationService.Configuration.TimeSettings);
                // NtpSettings gets its own call because the helper copies only one level of
                // properties.
                UpdateSettingsValues(CopyTimeSettings.NtpSettings, ConfigurationService.Configuration.TimeSettings.NtpSettings);
                // Push runs before the system save; if either throws, the exception propagates,
                // the clock stays stopped and the changes remain pending.
                await DeviceManagerService.PushSettings();
                await DeviceManagerService.SaveSystemSettings();
                CopyTimeSettings.AcceptChanges();
                RaiseAllPropertiesChanged();
                // Restarting re-reads the device time, so the clock continues from what the device
                // now reports.
                StartCurrentTimeTimer().Forget();
            }
        }

        public override void CancelSettings()
        {
            if (IsRtcPresent && CopyTimeSettings.HasChanges())
            {
                // Reverse direction from SaveSettings: the stored configuration overwrites the
                // edits, and the clock is left running.
                UpdateSettingsValues(ConfigurationService.Configuration.TimeSettings, CopyTimeSettings);
                UpdateSettingsValues(ConfigurationService.Configuration.TimeSettings.NtpSettings, CopyTimeSettings.NtpSettings);
                CopyTimeSettings.AcceptChanges();
                RaiseAllPropertiesChanged();
            }
        }
    }
}

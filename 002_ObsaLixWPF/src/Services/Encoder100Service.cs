using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Networking;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Streaming.Core;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;
using SV2Client;
using  Maevex.Types;
using Encoder100ModelFactory = ObsaLix.Streaming.Core.Encoder100ModelFactory;
using static SV2Client.UnitURN;

namespace ObsaLix.WPF.Services
{
    /// <summary>
    /// Tracks encoders reported by the shared unit monitor. An encoder appears in AllEncoders only
    /// after it passes the URN, capability and EDID checks in the progress handler.
    /// </summary>
    public class Encoder100Service : MvxNotifyPropertyChanged, IEncoder100Service
    {
        private IMvxMessenger _messenger;
        private Progress<UnitProgressSnapshot> _progress;
        private bool _initialised;
        private bool _paused;
        private List<Encoder100> _allEncoders;
        /// <summary>
        /// Filled from Updated progress events and pruned by RemoveDevice. Nothing in this class
        /// reads from it.
        /// </summary>
        private List<UnitSnapshot> AllDevices = new List<UnitSnapshot>();
        private readonly string _environment = "<device-password>";
        private readonly string _previewAppName = "mpv.exe";
        private Process _previewProcess;
        public Encoder100ModelFactory Factory { get; set; } = new Encoder100ModelFactory();

        public Encoder100Service(IMvxMessenger messenger)
        {
            _messenger = messenger;
            _allEncoders = new List<Encoder100>();
        }

        //=========================================
        //=============Task Service Methods ARE Below
        //=========================================
        /// <summary>
        /// Starts the monitor service, or resumes it when it has been paused.
        /// </summary>
        /// <returns>Boolean true indicates success.</returns>
        public async Task<bool> Initialise()
        {
            // A running, unpaused monitor is left as it is, so calling Initialise repeatedly does
            // not register the progress handler twice.
            if (_initialised && !_paused) //Process is already up and running
            {
                return true;
            }

            if (_initialised && _paused) //Process is docile no need to run initialisation steps, just start monitoring
            {
                // A paused monitor only needs restarting. If the resume throws,
                // AttemptResumeMonitor falls back to a full restart.
                return await AttemptResumeMonitor();
            }

            return StartMonitorService();
        }

        private bool StartMonitorService()
        {
            // A new Progress captures the current synchronization context. Handler calls are then
            // posted to the thread that started the monitor, which is normally the UI thread, so
            // AllEncoders is changed from one thread.
            _progress = new Progress<UnitProgressSnapshot>(UnitProgressHandler);
            _initialised = false;
            _paused = false;
            UnitAccess.Instance.Monitor.RegisterProgress(_progress);
            // Monitoring runs in the background without being awaited. The true returned below
            // means the monitor was started, not that any unit was found.
            UnitAccess.Instance.StartMonitoringAsync().Forget();
            _initialised = true;

            return _initialised;
        }

        private async Task<bool> AttemptResumeMonitor()
        {
            try
            {
                await ResumeMonitorService();
                return true;
            }
            catch
            {
                //Monitor service maybe died without us knowing so we want to forcefully start a new session
                return await RefreshMonitorService();
            }
        }

        private void UnitProgressHandler(UnitProgressSnapshot obj)
        {
            switch (obj.ProgressType)
            {
                case UnitSnapshotProgressType.Added:
                    if (obj.Snapshot.Context != null)
                    {
                        // Only Maevex1 units whose capabilities equal exactly Encoder are tracked.
                        // Every other unit is dropped here.
                        if (obj.Snapshot.Urn != Maevex1 || obj.Snapshot.Capabilities != UnitCapabilities.Encoder)
                            return;

                        // Encoders are matched by their snapshot Uuid against SerialNumber, so a
                        // serial number can appear in the list only once.
                        var encoder = AllEncoders.FirstOrDefault(d => obj.Snapshot.Uuid == d.SerialNumber);
                        if (encoder == null)
                        {
                            // The discovered message is published only for units that pass the
                            // EDID manufacturer check.
                            if(!CheckValidEncoder100Encoder(obj.Snapshot))
                                return;

                            var newEncoderModel = Factory.Create(obj.Snapshot);
                            AllEncoders.Add(newEncoderModel);
                            _messenger.Publish(
                                new Encoder100DiscoveredMessage(this, newEncoderModel));
                        }
                        else
                        {
                            /*API update:
                             * we will still processes this evnet even if the item exists as there was problems with
                             * the Monitor service not picking up changes from old encoders
                             * because the UUIDs were similar and overwritten producing no events.
                             * 
                             * Additionally if the Monitor service gets disposed and recreated these events will continue to flow in
                             * even though the units already exist (using the RebootEncoder method)
                             */
                            Encoder100Helper.UpdateEncoder(obj.Snapshot, encoder);

                        }
                    }
                    break;

                case UnitSnapshotProgressType.Updated:
                    // Updated events only add to AllDevices. They never change an Encoder100
                    // model.
                    AllDevices.Add(obj.Snapshot);
                    break;
            }
        }

        private bool CheckValidEncoder100Encoder(UnitSnapshot snapshot)
        {
            // The snapshot must carry a ContextData whose Settings are EncoderSettingsData.
            // Otherwise the unit is rejected.
            if ((snapshot.Context as ContextData).Settings != null
                && (snapshot.Context as ContextData).Settings is EncoderSettingsData)
            {
                // The unit counts as a valid encoder only when the HDMI-in EDID reports the
                // manufacturer ID "TVO".
                if (Edid.FromByteArray(((snapshot.Context as ContextData).Settings as EncoderSettingsData)
                        .HdmiInEdid).ManfacturerID == "TVO")
                {
                    return true;
                }
            }
            return false;
        }

        public List<Encoder100> AllEncoders => _allEncoders;

        /// <summary>
        /// This is a wrapper for the Maevex API call that sets any encoder/decoder settings on a device, with a cancellable timeout
        /// </summary>
        /// <returns>A <see cref="Encoder100Result"/> object that provides an error results as a string which will probably need to be
        /// converted into one or more <see cref="Maevex.Types.Result"/> segments later.
        /// </returns>
        private async Task<Encoder100Result> SendSettingsToEncoder(UnitSnapshot encoder, EncoderSettingsData encoderSettingsData)
        {
            var result = new Encoder100Result();

            // The controller password is set before every call, because Terminate disposes
            // UnitAccess.Instance.
            UnitAccess.Instance.MaevexPassword = _environment;

            using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                try
                {

                    // SetEnvironment runs without the 30 second token, so its time does not count
                    // against that timeout.
                    await SetEnvironment(encoder);

                    var response = await UnitAccess.Instance.MaevexController.SetSettingsAsync(encoder.Uuid,
                        encoder.Uri,
                        encoderSettingsData,
                        timeoutCancelTokenSource.Token);

                    // On partial failure, Value is left at its default and each failed result adds
                    // a "Source[Value]." line to Details.
                    if (response.Item1.IsCompleteSuccess() == true)
                        result.Value = ResultValue.Success;
                    else
                    {
                        foreach (var r in response.Item1.Where(r => !r.IsSuccess))
                        {
                            result.Details += $"{r.Source}[{r.Value}].\r\n";
                        }
                    }
                }
                catch
                {
                    // Exceptions are only logged. Unless the timeout token has fired, the result
                    // keeps whatever Value it held before the throw.
                    Mvx.TaggedError("IPS", $" {this}.SendSettingsToEncoder: {encoder.Uuid} {encoder.Uri} {result.Details}");
                }

                // Once the 30 seconds pass, the result is marked as an error, even when the call
                // finished and reported success.
                if (timeoutCancelTokenSource.Token.IsCancellationRequested)
                {
                    result.Value = ResultValue.Failed;
                    result.Details += "RequestTimeout";
                }
            }

            return result;
        }

        /// <summary>
        /// Maevex devices ship with a default admin password that prevents us from sending controlling commands. Unless the current
        /// user already has admin privileges, the device password is changed from the default to the one used by this application.
        /// </summary>
        /// <returns>A <see cref="Task{TResult}"/> object returning true if the device password was changed by this call.</returns>
        public async Task<bool> SetEnvironment(UnitSnapshot encoder)
        {
            UnitAccess.Instance.MaevexPassword = _environment;

            var isAdmin = await UnitAccess.Instance.MaevexController.GetUserPrivilegesAsync(encoder.Uuid,
                encoder.Uri, new CancellationToken());

            // The password is changed only on units where the current password does not give admin
            // rights. The call assumes the unit still has its default password.
            if (!isAdmin.IsAdmin)
            {
                var tempResult = await UnitAccess.Instance.MaevexController.ChangeDevicePasswordAsync(encoder.Uuid, encoder.Uri, "<default-device-password>",
                    _environment, CancellationToken.None);

                if (tempResult.IsSuccess)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// This is a convenience method that sends the encoder's current settings with the stop action
        /// </summary>
        /// <returns> A <see cref="Task{TResult}"/> returning a <see cref="Encoder100Result"/> object that provides an error results as a string which will probably need to be
        /// converted into one or more <see cref="Maevex.Types.Result"/> segments later.
        /// </returns>
        public async Task<Encoder100Result> StopEncoding(Encoder100 encoder)
        {
            var device = UnitAccess.Instance.Monitor.Units.FirstOrDefault(u => u.Uuid == encoder.SerialNumber);
            var r = new Encoder100Result();


            if (device != null)
            {
                // A deep clone is edited, so the monitor's cached settings for the unit are never
                // changed here.
                var encoderSettingsClone =
                    (device.Context as ContextData).Settings.DeepClone() as EncoderSettingsData;
                encoderSettingsClone.Action = StreamAction.Stop;
                r = await SendSettingsToEncoder(device, encoderSettingsClone);
            }
            return r;
        }

        /// <summary>
        /// This is a convenience method that sends the encoder's current settings with the start action
        /// </summary>
        /// <returns>A <see cref="Task{TResult}"/> returning a <see cref="Encoder100Result"/> object that provides an error results as a string which will probably need to be
        /// converted into one or more <see cref="Maevex.Types.Result"/> segments later.
        /// </returns>
        public async Task<Encoder100Result> StartEncoding(Encoder100 encoder)
        {
            var device = UnitAccess.Instance.Monitor.Units.FirstOrDefault(u => u.Uuid == encoder.SerialNumber);
            var r = new Encoder100Result();

            if (device != null)
            {
                var encoderSettingsClone =
                    (device.Context as ContextData).Settings.DeepClone() as EncoderSettingsData;
                encoderSettingsClone.Action = StreamAction.Start;
                r = await SendSettingsToEncoder(device, encoderSettingsClone);
            }

            return r;
        }
        
        /// <summary>
        /// The caller must provide Encoder100 object in each case
        /// </summary>
        /// <returns>A <see cref="Task{TResult}"/> returning a <see cref="Encoder100Result"/> object that provides an error results as a string which will probably need to be
        /// converted into one or more <see cref="Maevex.Types.Result"/> segments later.</returns>
        public async Task<Encoder100Result> UpdateEncoderSettings(Encoder100 encoder)
        {
            var device = UnitAccess.Instance.Monitor.Units.FirstOrDefault(u => u.Uuid == encoder.SerialNumber);
            var r = new Encoder100Result();

            if (device != null)
            {
                var encoderSettingsClone =
                    (device.Context as ContextData).Settings.DeepClone() as EncoderSettingsData;

                // Fields from the Encoder100 model are copied onto the cloned device settings
                // before they are sent.
                Encoder100Helper.UpdateMaevexEncoderSettings(encoderSettingsClone, encoder);

                r = await SendSettingsToEncoder(device, encoderSettingsClone);
            }
            return r;
        }

        public async Task RemoveDevice(Encoder100 encoder)
        {
            var device = UnitAccess.Instance.Monitor.Units.FirstOrDefault(u => u.Uuid == encoder.SerialNumber);
            if (device != null)
            {
                var encoderSettingsClone =
                    (device.Context as ContextData).Settings.DeepClone() as EncoderSettingsData;
                encoderSettingsClone.Action = StreamAction.Start;

                using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                {
                    try
                    {
                        UnitAccess.Instance.MaevexPassword = _environment;
                        await UnitAccess.Instance.Monitor.RemoveUnitAsync(device.Uuid, timeoutCancelTokenSource.Token);
                        // The unit leaves the local lists only after the monitor removal succeeds.
                        // If it throws, both lists are left untouched.
                        AllEncoders.Remove(encoder);
                        AllDevices.Remove(device);
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }
        }

        public async Task<bool> RebootDevice(Encoder100 encoder)
        {
            var device = UnitAccess.Instance.Monitor.Units.FirstOrDefault(u => u.Uuid == encoder.SerialNumber);
            // A null device means the monitor does not currently know this serial number, so no
            // reboot is attempted.
            if (device != null) //this will indicate the webservice is not running
            {
                using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
                {
                    UnitAccess.Instance.MaevexPassword = _environment;
                    var r = await UnitAccess.Instance.MaevexController.RebootAsync(device.Uuid, device.Uri,
                        timeoutCancelTokenSource.Token);
                    return r.IsSuccess;
                }
            }

            return false;
        }

        public async Task<bool> RefreshMonitorService()
        {
            // Terminate disposes UnitAccess.Instance and kills any preview before monitoring
            // starts again from scratch.
            await Terminate();
            return StartMonitorService();
        }

        public async Task<bool> FindByIpAddress(string ipAddress)
        {
            // Always uses HTTPS on the default port. The ipAddress text is put into the URI as
            // given.
            var uri = new Uri($"https://{ipAddress}");
            var urn = UnitURN.Maevex1;
            using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                try
                {
                    return await UnitAccess.Instance.Monitor.TryAddUnitAsync(urn, uri, timeoutCancelTokenSource.Token);
                }
                catch 
                {
                    return false;

                }
            }
        }

        public async Task Terminate()
        {
            await StopMonitorService();
            UnitAccess.Instance.Monitor.UnregisterProgress(_progress);
            // The shared UnitAccess instance is disposed here. Any later use depends on how
            // UnitAccess.Instance behaves after disposal.
            UnitAccess.Instance.Dispose();
            TerminatePreviewProcess();
            _initialised = false;
            _paused = false;
        }

        public async Task StopMonitorService()
        {
            // Stopping is given 5 seconds. _paused is set only if the stop returns without
            // throwing.
            using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(5)))
            {
                await UnitAccess.Instance.StopMonitoringAsync(timeoutCancelTokenSource.Token);
                _paused = true;
            }
        }

        public async Task ResumeMonitorService()
        {
            using (var timeoutCancelTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(30)))
            {
                await UnitAccess.Instance.StartMonitoringAsync(timeoutCancelTokenSource.Token);
                _paused = false;
            }
        }

        public void PreviewStream(string streamAddress, string encoderName)
        {
            // Only one preview window exists at a time. The previous player is killed before a new
            // one starts.
            TerminatePreviewProcess();
            
            var mpvCommand = new ProcessStartInfo(
                AppDomain.CurrentDomain.BaseDirectory + "StreamPreviewApp\\" + _previewAppName,
                $" --title=\"{EscapeArgument($"{encoderName} [{streamAddress}]")}\" \"{EscapeArgument(streamAddress)}\"");
            mpvCommand.WindowStyle = ProcessWindowStyle.Normal;
            mpvCommand.UseShellExecute = true;
            _previewProcess = Process.Start(mpvCommand);
        }

        /// <summary>
        /// Escapes text for a double-quoted Windows command-line argument. For example, a\"b
        /// becomes a\\\"b, and a trailing a\ becomes a\\ so it cannot escape the closing quote.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (value == null)
                return string.Empty;

            var escaped = new StringBuilder();
            var backslashes = 0;
            foreach (var c in value)
            {
                if (c == '\\')
                {
                    backslashes++;
                    continue;
                }

                // Backslashes before a quote are doubled, plus one more to escape the quote
                // itself. Backslashes before any other character stay as they were.
                escaped.Append('\\', c == '"' ? backslashes * 2 + 1 : backslashes);
                backslashes = 0;
                escaped.Append(c);
            }

            escaped.Append('\\', backslashes * 2);
            return escaped.ToString();
        }

        private void TerminatePreviewProcess()
        {
            // HasExited is checked first, because Kill on an exited process throws.
            if(_previewProcess != null && !_previewProcess.HasExited)
                _previewProcess.Kill();
        }
    }
}

/*
 * Backs the dialog for managing one encoder by exposing its settings as bindable properties and
 * running its commands. Create must be called first: it stores the Encoder100 that nearly every
 * property reads or writes, fills the option lists and subscribes to the encoder's change events.
 * Item_PropertyChanged turns each encoder change into notifications for the dependent view-model
 * properties and always re-raises CanApply. Apply, StartEncoding, StopEncoding and RebootDevice
 * each show a progress dialog while awaiting Encoder100Service. OnNavigatingFrom empties the lists
 * and removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Linq.Expressions;
using System.Threading.Tasks;

using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.Providers;

using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using System.Text.RegularExpressions;

namespace ObsaLix.Core.ViewModels.Settings.CardConfiguration
{
    public class ManageEncoder100DialogViewModel : BaseDialogViewModel<ManageEncoder100Buttons>
    {
        /// <summary>
        /// Backing field for SettingsAppliedSuccess, which is set true after a successful Apply and
        /// cleared when Apply starts or when CanApply is read while changes are pending.
        /// </summary>
        private bool _settingsAppliedSuccess;

        /// <summary>
        /// Upper limit enforced by the Name setter; a value of 63 or more characters is rejected.
        /// </summary>
        public const int NameMaxNameLength = 62;

        /// <summary>
        /// Localized label used both as the first entry of AvailableFrameSizes and as the marker
        /// value that SpecificVideoSize compares against to pick input-frame mode instead of an
        /// explicit size.
        /// </summary>
        private readonly string UseInputFamre = LocalStrings.Settings_Encoder100_UseInputFrame;

        /// <summary>
        /// Preset profiles that EncodeProfile maps to and from the encoder's target bitrate and
        /// encoding type; filled in the constructor and emptied in OnNavigatingFrom.
        /// </summary>
        public List<Encoder100Profile> AvailableEncoder100Profiles
        {
            get;
            private set;
        } = new List<Encoder100Profile>();

        /// <summary>
        /// Entries are the input-frame label followed by distinct "WxH" strings, the format the
        /// SpecificVideoSize setter parses back.
        /// </summary>
        public List<string> AvailableFrameSizes { get; private set; } = new List<string>();

        public List<string> AudioBitrates { get; private set; } = new List<string>();

        public List<string> AudioSampleRates { get; private set; } = new List<string>();

        public ManageEncoder100DialogViewModel()
        {
            // The dialog's own buttons read Apply and Close, and the three presets are fixed here:
            // 25000 VBR, 15000 VBR and 5000 CBR.
            Settings.AffirmativeButtonText = "Apply";
            Settings.NegativeButtonText = "Close";

            AvailableEncoder100Profiles.Add(new Encoder100Profile(25000, BitrateEncodingType.VBR, Encoder100Profiles.HighQualty));
            AvailableEncoder100Profiles.Add(new Encoder100Profile(15000, BitrateEncodingType.VBR, Encoder100Profiles.Balanced));
            AvailableEncoder100Profiles.Add(new Encoder100Profile(5000, BitrateEncodingType.CBR, Encoder100Profiles.LowBandwidth));
        }

        /// <summary>
        /// Reads the configured resolutions and keeps only those the encoder accepts, as text.
        /// Several resolutions with the same active width and height produce one entry, because the
        /// Contains check skips a frame size string already in the list.
        /// </summary>
        private void LoadAvailableFrameSizes()
        {
            AvailableFrameSizes.Add(UseInputFamre);

            foreach (var res in ConfigurationService.Configuration.Resources.Resolutions)
            {
                var frameSize = string.Format("{0}x{1}", res.HActive, res.VActive);

                if (IsValidFrameSize(res) && !AvailableFrameSizes.Contains(frameSize))
                {
                    AvailableFrameSizes.Add(frameSize);
                }
            }
        }

        /// <summary>
        /// Width must be 128 to 1920 and a multiple of 16; height must be 96 to 1200 and even. For
        /// example 1280x720 passes, while 1366x768 fails because 1366 % 16 is 6.
        /// </summary>
        private bool IsValidFrameSize(Resolution res)
        {
            // See "VIDEO FRAME SIZE" under Encoder Configuration in
            // the MAGNUM V888 Integrator's Guide for more information 
            // on the valid range for these values
            if (res.HActive < 128 || res.HActive > 1920 || (res.HActive % 16) != 0 
                || res.VActive < 96 || res.VActive > 1200 || (res.VActive % 2) != 0)               
            {                
                return false;
            }

            return true;
        }

        /// <summary>
        /// Builds display strings from the enum member names rather than their values: the first
        /// run of digits in each name becomes the number. A name holding 128 gives "128 kbps", and
        /// a name with no digits is skipped.
        /// </summary>
        private void LoadAudioBitrates()
        {
            foreach (var enumAudioBitrate in Enum.GetNames(typeof(Encoder100AudioBitrate)))
            {                
                var bitrateValue = Regex.Match(enumAudioBitrate, @"(?<NUMBER>\d+)");
                if (bitrateValue.Success)
                {
                    var bitrate = "kbps";
                    var bitrateValueo = int.Parse(bitrateValue.Groups["NUMBER"].Value);

                    AudioBitrates.Add(string.Format("{0} {1}", bitrateValueo, bitrate));
                }                
            }
        }

        /// <summary>
        /// Same name-parsing approach as LoadAudioBitrates, but the digits are read as hertz and
        /// shown in kilohertz with one decimal.
        /// </summary>
        private void LoadAudioSampleRates()
        {            
            foreach (var enumSamplerate in Enum.GetNames(typeof(Encoder100AudioSamplingRate)))
            {
                var sampleRateValue = Regex.Match(enumSamplerate, @"(?<NUMBER>\d+)");
                if(sampleRateValue.Success)
                {
                    var sampleRate = "kHz";
                    // Decimal division keeps the fraction, and Math.Round uses banker's rounding:
                    // 44100 gives 44.1, 48000 gives 48.0, and 22050 gives 22.05, which rounds to
                    // 22.0. The "N1" format follows the current culture's separators.
                    var sampleRateAsNumber = Math.Round((((decimal)int.Parse(sampleRateValue.Groups["NUMBER"].Value)) / 1000), 1);

                    AudioSampleRates.Add(sampleRateAsNumber.ToString("N1") + " " + sampleRate);
                    
                }
            }
        }

        public Encoder100 Encoder
        {
            get;
            private set;
        }

        /// <summary>
        /// Read-only summary of the incoming signal, refreshed through Item_PropertyChanged
        /// whenever any of the four input properties it reads changes.
        /// </summary>
        public string InputResolution
        {            
            get
            {
                if(Encoder.InputPresent)
                {
                    // For a 1920x1080 interlaced input whose frame rate prints as 50, this builds
                    // "1920x1080i50".
                    var progressive = (Encoder.InputIsInterlaced) ? "i" : "p";

                    return string.Format("{0}x{1}{2}{3}", Encoder.InputFrameSize.Width, Encoder.InputFrameSize.Height, progressive, Encoder.InputFrameRate);
                }                
                else
                {
                    return LocalStrings.Settings_Encoder100_NoInput;
                }
            }
        }

        /// <summary>
        /// Validation goes through AddError and RemoveError, keyed by the property name.
        /// </summary>
        public string Name
        {
            get
            {
                return Encoder.Name;
            }
            set
            {
                // A blank or too-long value records an error and returns without touching
                // Encoder.Name, so the encoder keeps its last valid name.
                if(string.IsNullOrWhiteSpace(value))
                {
                    AddError(string.Format(LocalStrings.Error_FieldCanNotBeBlank, nameof(Name)), nameof(Name));
                    return;
                }
                else if (value.Length > NameMaxNameLength)
                {
                    AddError(string.Format("{0} is exceeding the maximum length.", nameof(Name)), nameof(Name));
                    return;
                }
                else
                {
                    // The setter raises no notification itself; if the encoder reports the Name
                    // change, Item_PropertyChanged raises Name.
                    RemoveError(nameof(Name));
                    Encoder.Name = value;
                }
            }
        }

        /// <summary>
        /// Both the encoding and awaiting-connection states count as encoding.
        /// </summary>
        public bool IsEncoding
        {
            get
            {                
                return Encoder.State == Encoder100EncoderState.Encoding
                    || Encoder.State == Encoder100EncoderState.AwaitingConnection;
            }            
        }

        public bool IsAccessible
        {
            get
            {
                return Encoder.IsAccessible;
            }
        }

        /// <summary>
        /// The encoder stores no encoding type: CBR is represented as AllowFrameSkipping true and
        /// VBR as false, and this property converts in both directions.
        /// </summary>
        public BitrateEncodingType BitrateEncoding
        {
            get
            {
                if(Encoder.AllowFrameSkipping)
                {
                    return BitrateEncodingType.CBR;
                }
                else
                {
                    return BitrateEncodingType.VBR;
                }
            }
            set
            {
                if(value == BitrateEncodingType.VBR)
                {
                    Encoder.AllowFrameSkipping = false;
                }
                else
                {
                    Encoder.AllowFrameSkipping = true;
                }

                RaisePropertyChanged(() => BitrateEncoding);
            }
        }

        /// <summary>
        /// Derived from the encoder's bitrate and frame skipping on every read; setting it writes
        /// those two encoder values from the chosen preset.
        /// </summary>
        public Encoder100Profiles EncodeProfile
        {
            get
            {
                return GetEncodingProfile();
            }
            set
            {
                SetEncodingProfile(value);
                RaisePropertyChanged(() => EncodeProfile);
            }
        }

        /// <summary>
        /// A profile absent from AvailableEncoder100Profiles, such as Custom, matches nothing, so
        /// the encoder is left unchanged.
        /// </summary>
        private void SetEncodingProfile(Encoder100Profiles encoderProfile)
        {
            var ep = AvailableEncoder100Profiles.FirstOrDefault(e => e.EncoderProfileName == encoderProfile);

            if (ep != null)
            {
                Encoder.TargetBitrate = ep.TargetBitrate;

                // Goes through the BitrateEncoding property so AllowFrameSkipping is updated and
                // BitrateEncoding change is raised.
                BitrateEncoding = ep.BitrateEncoding;
            }
        }

        private Encoder100Profiles GetEncodingProfile()
        {
            // The probe is built from the current settings and tagged Custom; the lookup relies on
            // Encoder100Profile.Equals to find a preset it equals.
            var ep = new Encoder100Profile(Encoder.TargetBitrate, BitrateEncoding, Encoder100Profiles.Custom);

            var foundEp = AvailableEncoder100Profiles.FirstOrDefault(e => e.Equals(ep));

            if(foundEp == null)
            {
                // When no preset equals the probe, the current settings are shown as Custom.
                return Encoder100Profiles.Custom;
            }

            return foundEp.EncoderProfileName;
        }

        /// <summary>
        /// Returns the input-frame label in input-frame mode, otherwise the explicit size as "WxH",
        /// the same text used in AvailableFrameSizes.
        /// </summary>
        public string SpecificVideoSize
        {
            get
            {
                if (Encoder.FrameSizeOrigin == Encoder100FrameSizeOrigin.UseInputFrame)
                {
                    return UseInputFamre;
                }
                else
                {                    
                    return string.Format("{0}x{1}", Encoder.FrameSize.Width, Encoder.FrameSize.Height);
                }               
            }
            set
            {
                // The value must be either the input-frame label or a "WxH" string with integer
                // parts, as built by LoadAvailableFrameSizes; "1280x720" splits into width 1280
                // and height 720.
                if (value == UseInputFamre)
                {
                    Encoder.FrameSizeOrigin = Encoder100FrameSizeOrigin.UseInputFrame;
                }
                else
                {
                    Encoder.FrameSizeOrigin = Encoder100FrameSizeOrigin.UseExplicit;
                    // int.Parse throws if either part is not a number.
                    Encoder.FrameSize = new PortableSize(int.Parse(value.Split('x')[0]), int.Parse(value.Split('x')[1]));
                }                
                RaisePropertyChanged(() => SpecificVideoSize);
            }
        }

        public NetworkConfiguration SelectedNetworkConfiguration
        {
            get
            {
                if(Encoder.UseDhcp)
                {
                    return NetworkConfiguration.DHCP;
                }
                else
                {
                    return NetworkConfiguration.Static;
                }
            }
            set
            {
                // Any value other than DHCP, including Static, turns DHCP off.
                Encoder.UseDhcp = (value == NetworkConfiguration.DHCP) ? true : false;
                RaisePropertyChanged(() => SelectedNetworkConfiguration);
            }
        }

        public bool SettingsAppliedSuccess
        {
            get
            {
                return _settingsAppliedSuccess;
            }
            set
            {
                _settingsAppliedSuccess = value;
                RaisePropertyChanged(() => SettingsAppliedSuccess);
            }
        }

        /// <summary>
        /// Must run before binding, since the properties dereference Encoder. The title set here is
        /// later rebuilt by UpdateTitle when the encoder's state or accessibility changes.
        /// </summary>
        public void Create(Encoder100 encoder)
        {
            Encoder = encoder;
            Title = string.Format("Manage encoder [{0}] - {1}", Encoder.Name, Encoder.State);            
            ShowHelp = true;
            HelpPagePath = "ObsaLix_Help\\Content\\Topics\\ENCODER-100\\ENCODER-100-about-E100.htm";
             
            // Unsubscribed in OnNavigatingFrom.
            Encoder.PropertyChanged += Item_PropertyChanged;

            LoadAvailableFrameSizes();
            LoadAudioBitrates();
            LoadAudioSampleRates();
        }

        /// <summary>
        /// Maps encoder property names to the view-model properties computed from them, so bindings
        /// refresh when the encoder changes.
        /// </summary>
        private void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(Encoder100.InputFrameRate):
                case nameof(Encoder100.InputFrameSize):
                case nameof(Encoder100.InputIsInterlaced):
                case nameof(Encoder100.InputPresent):                    
                    RaisePropertyChanged(() => InputResolution);
                    break;

                case nameof(Encoder100.AllowFrameSkipping):
                    RaisePropertyChanged(() => BitrateEncoding);
                    RaisePropertyChanged(() => EncodeProfile);
                    break;

                case nameof(Encoder100.TargetBitrate):
                    RaisePropertyChanged(() => EncodeProfile);
                    break;

                case nameof(Encoder100.FrameSize):
                case nameof(Encoder100.FrameSizeOrigin):
                    RaisePropertyChanged(() => SpecificVideoSize);
                    break;

                case nameof(Encoder100.State):
                    RaisePropertyChanged(() => IsEncoding);
                    UpdateTitle();
                    break;

                case nameof(Encoder100.UseDhcp):
                    RaisePropertyChanged(() => SelectedNetworkConfiguration);
                    break;

                case nameof(Encoder100.Name):
                    RaisePropertyChanged(() => Name);
                    break;

                case nameof(Encoder100.IsAccessible):
                    UpdateTitle();                    
                    RaisePropertyChanged(() => IsAccessible);
                    break;
            }

            // Raised after every encoder change, whether or not a case matched, so the Apply
            // command re-checks whether there are pending changes.
            RaisePropertyChanged(() => CanApply);
        }

        /// <summary>
        /// An inaccessible encoder shows "Offline" in place of its state.
        /// </summary>
        private void UpdateTitle()
        {
            if (IsAccessible)
            {
                Title = string.Format("Manage encoder [{0}] - {1}", Encoder.Name, Encoder.State);                
            }
            else
            {
                Title = string.Format("Manage encoder [{0}] - Offline", Encoder.Name);
            }
        }
        
        public override void Start()
        {
            //Stop Polling on the Encoder
            DeviceManagerService.StopPollingSlotsAsync();
        }

        protected override void OnNavigatingTo()
        {            
            base.OnNavigatingTo();
        }

        protected override void OnNavigatingFrom()
        {
            // Clears the option lists and the profiles added by the constructor.
            AvailableEncoder100Profiles.Clear();
            AvailableFrameSizes.Clear();
            AudioBitrates.Clear();
            AudioSampleRates.Clear();
            
            // Pairs with the subscription made in Create.
            Encoder.PropertyChanged -= Item_PropertyChanged;

            base.OnNavigatingFrom();
        }

        private void SetApplyProgressDialogStrings(ProgressDialogViewModel progress)
        {
            progress.Title = LocalStrings.Settings_Encoder100_ApplySettings;
            progress.Message = LocalStrings.Settings_Encoder100_ApplyMessage;
            progress.Status = LocalStrings.Settings_Encoder100_Applying;
            
        }

        /// <summary>
        /// With pending changes on an accessible encoder, asks whether to apply them or discard
        /// them through RevertToOriginals. In every case the usage report is sent and the dialog
        /// completes with Close.
        /// </summary>
        [MvxCommand("Close")]
        public async Task Close()
        {
            if(CanApply)
            {
                var dialogSettings = new DialogSettings();
                dialogSettings.AffirmativeButtonText = "Apply changes";
                dialogSettings.NegativeButtonText = "Close without saving";

                var result = await InteractionService.ShowMessageDialogAsync(
                    LocalStrings.Settings_Encoder100_Close_Title,
                    LocalStrings.Settings_Encoder100_Close_Message,
                    MessageDialogOptions.AffirmativeAndNegative,
                    dialogSettings);

                if (result == MessageDialogButtons.Affirmative)
                {
                    // Close waits for Apply to finish before completing the dialog.
                    await Apply();
                }
                else
                {
                    Encoder.RevertToOriginals();
                }
            }
            UsageReporting.ReportUsage("ManageEncoder100DialogView_Close", Encoder.Name ?? "");

            Completed(ManageEncoder100Buttons.Close);            
        }

        [MvxCommand("StopEncoding")]
        public async Task StopEncoding()
        {
            UsageReporting.ReportUsage("ManageEncoder100DialogView_StopEncoding", Encoder.Name ?? "");

            // The using block disposes the progress dialog once the service call returns; Start
            // and Stop share the apply-settings wording.
            using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                SetApplyProgressDialogStrings(progress);

                Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);
                await Encoder100Service.StopEncoding(Encoder);
            }            
        }

        [MvxCommand("StartEncoding")]
        public async Task StartEncoding()
        {
            UsageReporting.ReportUsage("ManageEncoder100DialogView_StartEncoding", Encoder.Name ?? "");

            using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                SetApplyProgressDialogStrings(progress);

                Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);
                await Encoder100Service.StartEncoding(Encoder);
            }
        }

        [MvxCommand("RebootDevice")]
        public async Task RebootDevice()
        {
            UsageReporting.ReportUsage("ManageEncoder100DialogView_Reboot", Encoder.Name ?? "");

            // Assigned inside the using block so the progress dialog is disposed before the result
            // is acted on.
            bool rebootOk = false;

            using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                SetApplyProgressDialogStrings(progress);

                Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);
                rebootOk = await Encoder100Service.RebootDevice(Encoder);
            }

            // On success the reboot notice stays up for ten seconds, the encoder is marked
            // inaccessible and the dialog closes. On failure a message is shown without awaiting
            // it and the dialog stays open.
            if (rebootOk)
            {
                // Show message for 10 seconds...
                using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                {
                    progress.Title = LocalStrings.Settings_Encoder100_RebootEncoder;
                    progress.Message = LocalStrings.Settings_Encoder100_RebootMessage;
                    progress.Status = LocalStrings.Settings_Encoder100_Rebooting;

                    Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);
                    await Task.Delay(TimeSpan.FromSeconds(10));
                }
                Encoder.IsAccessible = false;                
                Completed(ManageEncoder100Buttons.Close);
                
            }
            else
            {
                var dialogSettings = new DialogSettings();
                dialogSettings.AffirmativeButtonText = "Dismiss";                

                Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync(LocalStrings.Settings_Encoder100_RebootFailed_Title,
                                    LocalStrings.Settings_Encoder100_RebootFailed_Message,
                                    MessageDialogOptions.Affirmative,
                                    dialogSettings)
                                    .Forget();
            }
        }

        /// <summary>
        /// Bound to CanApply, so the command can run only while the encoder has unsaved changes and
        /// is accessible.
        /// </summary>
        [MvxCommand("Apply", "CanApply")]
        public async Task Apply()
        {
            UsageReporting.ReportUsage("ManageEncoder100DialogView_Apply", Encoder.Name ?? "");

            // Cleared first so the indicator stays false if the update does not succeed.
            SettingsAppliedSuccess = false;

            using (var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
            {
                SetApplyProgressDialogStrings(progress);

                Mvx.Resolve<IInteractionService>().ShowProgressDialog(progress);
                var result = await Encoder100Service.UpdateEncoderSettings(Encoder);

                if (result.IsSuccess)
                {
                    // AcceptChanges runs only after the service reports success; on failure the
                    // edited values stay in place and a message is shown without awaiting it.
                    Encoder.AcceptChanges();
                    SettingsAppliedSuccess = true;
                }
                else
                {
                    var dialogSettings = new DialogSettings();
                    dialogSettings.AffirmativeButtonText = "Dismiss";                    

                    Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync(LocalStrings.Settings_Encoder100_ApplyFailed_Title, LocalStrings.Settings_Encoder100_ApplyFailed_Message, MessageDialogOptions.Affirmative, dialogSettings).Forget();
                }

                // Raised after either outcome so the Apply button reflects the encoder's state
                // after the update.
                RaisePropertyChanged(() => CanApply);
            }            
        }

        /// <summary>
        /// True only when the encoder has changed settings and is accessible.
        /// </summary>
        public bool CanApply
        {
            get
            {
                if(Encoder.HasSettingsChanged() && IsAccessible)
                {
                    // Reading this property while changes are pending also clears
                    // SettingsAppliedSuccess, so the success indicator resets as soon as new edits
                    // cause the binding to re-read CanApply.
                    SettingsAppliedSuccess = false;

                    return true;
                }

                return false;
            }
        }
    }
}

/*
 * Drives a dashboard page for one canvas, chosen by Index into the configuration's layouts and
 * canvases. Start loads the configuration, builds a preset list from this canvas's named
 * storyboards and one source item per canvas window, and marks the preset matching the canvas's
 * current storyboard. It then keeps those lists in step through device, storyboard, preset-take
 * and window-input messages. Commands take the configuration, select a preset, toggle cut to black
 * across the layout's outputs, and highlight a window by alias. OnDisposeManaged detaches the
 * handlers and clears and nulls the collections.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Animations;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Audio;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dashboard
{
    public class DashboardViewModel : BasePageViewModel
    {
        /// <summary>
        /// Tokens kept so OnDisposeManaged can unsubscribe each handler; the first two stay null
        /// when Messenger is null.
        /// </summary>
        private MvxSubscriptionToken _stbdCurrentChangedToken;
        private MvxSubscriptionToken _presetTakeToken;
        private MvxSubscriptionToken _windowInputChangedMessageMessageToken;

        /// <summary>
        /// Makes demoting the old current preset and promoting the new one happen as one step in
        /// UpdatePresetSelection.
        /// </summary>
        private readonly object _locker = new object();
        private string _activeWindowAlias = String.Empty;

        [MvxInject]
        public IPresetManagerProvider PresetManagerService { get; set; }

        public ObservableCollection<DashboardSourceItem> Sources { get; set; } = new ObservableCollection<DashboardSourceItem>();
        public ObservableCollection<PresetItem> Presets { get; set; } = new ObservableCollection<PresetItem>();
        public CanvasAudioPropertiesViewModel CanvasAudioPropertiesViewModel { get; set; }

        /// <summary>
        /// Position in both the Layouts and Canvases lists; must be set before Start, which indexes
        /// both with it.
        /// </summary>
        public int Index { get; set; }

        public Layout Layout { get; set; }
        public Canvas Canvas { get; set; }
        public CORIOmaster Configuration { get; set; }
        

        public bool HasAnyPreset => Presets.Count > 0;

        public override void Start()
        {
            base.Start();

            // Layout and Canvas must be assigned first, since the cut-to-black deduction, preset
            // list and sources below all read them.
            Configuration = ConfigurationService.Configuration;

            Layout = Configuration.Layouts[Index];
            Canvas = Configuration.Canvases[Index];

            CanvasAudioPropertiesViewModel = ObjectCreator.CreateAndStart<CanvasAudioPropertiesViewModel>(new { Canvas });

            // Any device context change re-raises every property here, so bound values such as
            // CanExecuteTake and CanExecuteSelectPreset are re-read.
            DeviceManagerService.DeviceContext.PropertyChanged += DeviceContext_PropertyChanged;

            this.DeduceCanvasCutToBlack();

            _stbdCurrentChangedToken = Messenger?.Subscribe<StbdCurrentChangedMessage>(OnStbdCurrentChanged);
            _presetTakeToken = Messenger?.Subscribe<PresetTakeMessage>(OnPresetTake);
            // Window-input changes arrive on the main thread, since the handler updates bound
            // source items.
            _windowInputChangedMessageMessageToken = Messenger.SubscribeOnMainThread<WindowInputChangedMessage>(OnWindowInputChangedMessage);

            // The list must exist before the current storyboard is looked up; with no match 0 is
            // passed, which clears any mark unless a preset is numbered 0.
            this.PopulatePresetsList();
            var preset = Presets.FirstOrDefault(p => p.Number == Canvas.StbdCurrent);
            UpdatePresetSelection(preset?.Number ?? 0);

            this.PopulateSourcesList();
        }

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();

            // Detaches exactly what Start attached.
            DeviceManagerService.DeviceContext.PropertyChanged -= DeviceContext_PropertyChanged;
            Messenger?.Unsubscribe<StbdCurrentChangedMessage>(_stbdCurrentChangedToken);
            Messenger?.Unsubscribe<PresetTakeMessage>(_presetTakeToken);
            Messenger?.Unsubscribe<WindowInputChangedMessage>(_windowInputChangedMessageMessageToken);

            // Disposes the audio child created in Start before dropping the reference.
            CanvasAudioPropertiesViewModel.Dispose();
            CanvasAudioPropertiesViewModel = null;

            Presets.Clear();
            Presets = null;
            
            Sources.Clear();
            Sources = null;
        }

        private void DeviceContext_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            this.RaiseAllPropertiesChanged();
        }

        private void OnWindowInputChangedMessage(WindowInputChangedMessage obj)
        {
            // Every source item showing that window receives the new input, not just the first.
            foreach (var dsi in this.Sources)
            {
                if (dsi.Window == obj.Window)
                {
                    dsi.ActiveChanged(obj.Input);
                }
            }
        }
        
        private void PopulateSourcesList()
        {
            // Rebuilds from scratch, one item per canvas window, each given its own list of all
            // video inputs; runs at start and after each preset take.
            Sources.Clear();
            foreach (var window in Canvas.WindowList)
            {
                Sources.Add(
                    ObjectCreator.CreateAndStart<DashboardSourceItem>(new { Window = window, AvailableInputs = Configuration.AllVideoInputs.ToList() }));
            }
        }

        [MvxCommand(nameof(Take), nameof(CanExecuteTake))]
        public async Task Take()
        {
            this.UsageReporting.ReportUsage("Dashboard_Take");
            // Exceptions from the take are swallowed, so the command ends quietly on failure.
            try
            {
                await this.TakeConfiguration();
            }
            catch { }
        }

        private async Task TakeConfiguration()
        {
            await PresetManagerService.TakeConfiguration();
        }

        public bool CanExecuteTake => DeviceManagerService.DeviceContext.CanPushAsync;

        [MvxCommand(nameof(CutToBlack))]
        public void ToggleCutToBlack()
        {
            UsageReporting.ReportUsage("Dashboard_CutToBlack", Canvas.Number + " " + Canvas.CutToBlack);
            // Inverts the current state: On becomes Off, and any other value becomes On.
            bool curr = Canvas.CutToBlack == CutToBlack.On;
            this.SetCutToBlack(!curr);
        }

        /// <summary>
        /// Applies one state to every output and the canvas, muting canvas audio with it; for
        /// example true gives outputs On, AudioMute On and canvas On.
        /// </summary>
        public void SetCutToBlack(bool isCutToBlack)
        {
            foreach (var output in Layout.OutputList)
            {
                output.CutToBlack = isCutToBlack ? CutToBlack.On : CutToBlack.Off;
            }
            Canvas.AudioMute = isCutToBlack ? AudioMute.On : AudioMute.Off;
            Canvas.CutToBlack = isCutToBlack ? CutToBlack.On : CutToBlack.Off;
        }

        private void DeduceCanvasCutToBlack()
        {
            // Canvas is On only when every output is On, one Off output makes it Off, and with no
            // outputs the canvas value is left as it is.
            if (Layout.OutputList.Count > 0)
            {
                Canvas.CutToBlack = Layout.OutputList.All(o => o.CutToBlack == CutToBlack.On) ? CutToBlack.On : CutToBlack.Off;
            }
        }

        private void OnEditorItemCutToBlackChanged(EditorItemCutToBlackChangedMessage obj)
        {
            this.DeduceCanvasCutToBlack();
        }

        private void OnStbdCurrentChanged(StbdCurrentChangedMessage obj)
        {
            // Ignores other canvases; only a switch to storyboard 0 is acted on, clearing the
            // current preset mark.
            if (obj.Canvas.Number != this.Canvas.Number)
            {
                return;
            }
            if (obj.Storyboard == 0)
            {
                // Captured before the call and forced back to Default afterwards, even if it is
                // the preset numbered 0 that the call just marked Current.
                var preset = this.Presets?.FirstOrDefault(p => p.CurrentState == PresetState.Current);
                this.UpdatePresetSelection(0);
                if (preset != null)
                {
                    preset.CurrentState = PresetState.Default;
                }
            }
        }

        

        private void OnPresetTake(PresetTakeMessage obj)
        {
            // Ignores takes on other canvases; otherwise marks the taken preset and rebuilds the
            // sources.
            if (obj.CanvasNumber != this.Canvas.Number)
            {
                return;
            }

            this.UpdatePresetSelection(obj.Number);
           
            //Reaload sources to match current preset
            this.PopulateSourcesList();
        }

        private void PopulatePresetsList()
        {
            this.Presets.Clear();
            foreach (var stb in
                this.Configuration.Storyboards.Where(s => s.Canvas.Number == this.Canvas.Number && !string.IsNullOrEmpty(s.Name)))
            {
                this.Presets.Add(new PresetItem(stb));
            }
        }

        public void UpdatePresetSelection(int presetNumber)
        {
            lock (_locker)
            {
                // Finds the target first, demotes all Current presets, then promotes the target; a
                // number with no preset leaves none Current.
                var p = Presets.Where(preset => presetNumber == preset.Number).FirstOrDefault();

                Presets?.Where(preset => preset.CurrentState == PresetState.Current)
                        .ForEach(preset => preset.CurrentState = PresetState.Default);

                if (p != null)
                {
                    p.CurrentState = PresetState.Current;
                }
            }
        }

        [MvxCommand(nameof(SelectPreset), nameof(CanExecuteSelectPreset))]
        public async Task SelectPreset(PresetItem preset)
        {
            this.UsageReporting.ReportUsage("Dashboard_SelectPreset", $"{preset?.Name} {preset?.Duration}");
            try
            {
                // A null preset gets only the usage report.
                if (preset != null)
                {
                    // TakeRequiredAsync is handed a callback that takes the configuration; the
                    // preset itself is taken only when it returns false.
                    if (!await PresetManagerService.TakeRequiredAsync(async () =>
                    {
                        await TakeConfiguration();
                    }))
                    {
                        // If the device still has unsent changes, the storyboard's animated
                        // properties are reverted and that configuration is pushed before the
                        // preset is taken.
                        if (this.DeviceManagerService.DeviceContext.Device.NeedsSending)
                        {
                            this.RevertStoryboardKeyframeProperties(preset.StoryBoard);
                            await this.TakeConfiguration();
                        }

                        // The take is started but awaited only after the marks and sources are
                        // updated, so the page shows the new preset while it runs.
                        var t = PresetManagerService.TakePreset(preset);

                        this.Presets?.ForEach(p => p.CurrentState = PresetState.Default);
                        preset.CurrentState = PresetState.Current;

                        this.PopulateSourcesList();
                        await t;
                    }

                    // Reached after either branch unless an exception was swallowed.
                    this.UsageReporting.ReportUsage("Dashboard_SelectPreset_Finished", $"{preset?.Name} {preset?.Duration}");
                }
            }
            catch { }
        }

        public void RevertStoryboardKeyframeProperties(Storyboard storyBoard)
        {
            // Each animation's target object restores the original value of its animated property.
            foreach (var keyframe in storyBoard.Animations)
            {
                (keyframe.TargetObject as DaltalinBase).RevertToOriginals(keyframe.TargetProperty);
            }
        }

        public bool CanExecuteSelectPreset => DeviceManagerService.DeviceContext.CanTakePresetAsync;

        /// <summary>
        /// Alias of the highlighted window; empty when none is highlighted.
        /// </summary>
        public string ActiveWindowAlias
        {
            get { return _activeWindowAlias; }
            set
            {
                _activeWindowAlias = value;
                this.RaisePropertyChanged(nameof(ActiveWindowAlias));
            }
        }

        [MvxCommand(nameof(HighlightWindow))]
        public void HighlightWindow(DashboardSourceItem dsi)
        {
            ActiveWindowAlias = dsi.Window.Alias;
        }

        [MvxCommand(nameof(UnHighlightWindow))]
        public void UnHighlightWindow()
        {
            ActiveWindowAlias = string.Empty;
        }
    }
}

/*
 * Holds one device configuration: settings objects and observable collections of slots, windows,
 * regions, canvases, layouts and storyboards, all created through the current variant's model
 * builder. Undo and redo work through an integer Revision, with HighestRevision as the redo
 * ceiling. Edits call PokeAsync, which waits out a 300 ms quiet period before IncrementRevision
 * and ClearRedo; batch updates defer this to EndBatchUpdates. Undo, Redo and MoveToRevision move
 * Revision and publish messages on Messenger so subscribers can restore state. Canvas and window
 * changes recompute ConfigurationInfo, which feeds the remaining-window counts, and variant
 * changes resize the window list to the variant's limit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Devices.Variants;
using ObsaLix.Core.Devices.Checkers;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Devices.Fixers;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using MvvmCross.Platform;
using ObsaLix.Core.Model.Animations;
using ObsaLix.Core.Model.WindowProviders;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices
{
    public class CORIOmaster : CORIOmax, IConfiguration
    {
        /// <summary>
        /// Current undo position; zero means no revision has been recorded yet, and PokeAsync and
        /// ClearRedo do nothing until it is raised.
        /// </summary>
        private int _revision;
        /// <summary>
        /// Upper bound for Redo and MoveToRevision; ClearRedo pulls it back down to Revision.
        /// </summary>
        private int _highestRevision;

        /// <summary>
        /// Non-null only while a PokeAsync debounce is pending, so later pokes can find the pending
        /// wait instead of starting another.
        /// </summary>
        public AsyncKeepAlive RevisionTracker = null;

        /// <summary>
        /// Follows Variant, so the builder in use changes whenever ChangeVariant swaps the variant.
        /// </summary>
        public IModelBuilder ModelBuilder => Variant.ModelBuilder;

        public bool IsBlank => Name == "BlankConfiguration";

        public string RootName
        {
            get { return Variant.RootName; }
            set { Variant.RootName = value; }
        }

        private bool _isCapturingUndoHistory = true;
        /// <summary>
        /// When false, IncrementRevision and PokeAsync return without touching any revision state.
        /// </summary>
        public bool IsCapturingUndoHistory
        {
            get { return _isCapturingUndoHistory; }
            set
            {
                Mvx.TaggedTrace("rev", $"IsCapturingUndoHistory Changed o={_isCapturingUndoHistory}, n={value}");
                _isCapturingUndoHistory = value;
            }
        }

        public bool IsBatchUpdating { get; set; } = false;

        public int Revision
        {
            get { return _revision; }
            set
            {
                Mvx.TaggedTrace("rev", $"Revision Changed o={_revision}, n={value}");
                _revision = value;
            }
        }

        public int HighestRevision
        {
            get { return _highestRevision; }
            set
            {
                Mvx.TaggedTrace("rev", $"HighestRevision Changed o={_highestRevision}, n={value}");
                _highestRevision = value;
            }
        }

        /// <summary>
        /// False means an edit has been seen that is not yet counted in Revision; Undo also uses it
        /// to step over the pending increment.
        /// </summary>
        public bool IsRevisionClean { get; set; } = true;

        public void BeginBatchUpdates()
        {
            Mvx.TaggedTrace("rev", $"BeginBatchUpdates");
            IsBatchUpdating = true;
        }

        /// <summary>
        /// Pokes made during the batch only mark the revision dirty, so a whole batch becomes a
        /// single increment plus one ClearRedo here.
        /// </summary>
        public void EndBatchUpdates()
        {
            Mvx.TaggedTrace("rev", $"EndBatchUpdates");
            IsBatchUpdating = false;
            if (!IsRevisionClean)
            {
                IncrementRevision();
                ClearRedo();
            }
        }

        /// <summary>
        /// Example: Revision 3 and HighestRevision 5 become 4 and 5; Revision 5 and HighestRevision
        /// 5 become 6 and 6.
        /// </summary>
        public void IncrementRevision()
        {
            if (!IsCapturingUndoHistory) return;
            Revision++;

            IsRevisionClean = true;

            // Check for forground change
            if (Revision > HighestRevision)
            {
                HighestRevision = Revision;
            }
        }

        /// <summary>
        /// Collapses rapid edits, such as dragging a value, into one revision once the edits stop.
        /// </summary>
        public async Task PokeAsync()
        {
            if (Revision == 0) return;
            if (!IsCapturingUndoHistory) return;

            // Does not work in batch updates modes
            if (IsBatchUpdating)
            {
                IsRevisionClean = false;
                return;
            }

            // Only the first poke awaits; the rest go to the pending tracker, so at most one
            // increment follows a burst of pokes.
            if (RevisionTracker == null)
            {
                Mvx.TaggedTrace("rev", $"RevisionTracker STARTING");

                IsRevisionClean = false;

                // Wait for 300ms's of sleep before incrementing our revision
                RevisionTracker = new AsyncKeepAlive(300);
                Mvx.TaggedTrace("rev", $"RevisionTracker WAITING");
                await RevisionTracker.WaitAsync();
                Mvx.TaggedTrace("rev", $"RevisionTracker RELEASED");

                // 300ms has elapsed, we can be pretty sure that this is not part of a "scrub".
                IncrementRevision();

                // A fresh edit after an undo discards everything above the new revision, so redo
                // is no longer possible past it.
                ClearRedo();

                // Cleared only after the increment, so pokes arriving during the wait reach the
                // pending tracker rather than starting a second wait.
                RevisionTracker = null;
                Mvx.TaggedTrace("rev", $"RevisionTracker FINISHED");
            } else
            {
                Mvx.TaggedTrace("rev", $"RevisionTracker.Poke()");
                RevisionTracker?.Poke();
            }
        }

        /// <summary>
        /// Tells subscribers to drop stored states above Revision, then lowers the redo ceiling to
        /// match.
        /// </summary>
        public override void ClearRedo()
        {
            if (Revision == 0) return;
            Mvx.TaggedTrace("rev", $"ClearRedo({this}, {Revision})");
            Messenger?.Publish(new ClearRedoMesssage(this, Revision));
            HighestRevision = Revision;
        }

        /// <summary>
        /// An out-of-range revision leaves Revision as it is, but an UndoMesssage for the current
        /// revision is still published.
        /// </summary>
        public override void MoveToRevision(int revision)
        {
            Mvx.TaggedTrace("rev", $"MoveToRevision({revision})");
            using (new SuspendUndoCapturing(this))
            {
                if (revision >= 0 && revision <= HighestRevision)
                {
                    Mvx.TaggedTrace("rev", $"Revision moved from {Revision} to {revision}");
                    Revision = revision;
                }

                Mvx.TaggedTrace("rev", $"Publish UndoMesssage({Revision})");

                Messenger?.Publish(new UndoMesssage(this, Revision));
            }
        }

        /// <summary>
        /// Trace with Revision 5 and clean: the first branch goes to 4, the second to 3,
        /// UndoMesssage(3) is published, and IncrementRevision leaves Revision at 4 with
        /// HighestRevision still 5, so Redo stays possible.
        /// </summary>
        public void Undo()
        {
            Mvx.TaggedTrace("rev", $"Undo");
            using (new SuspendUndoCapturing(this))
            {
                // When the revision is clean, the last increment stands for the current state, so
                // it is stepped over before the real step back.
                if (IsRevisionClean && Revision > 1)
                {
                    Mvx.TaggedTrace("rev", $"IsRevisionClean && Revision > 1");
                    Revision--;
                    IsRevisionClean = false;
                }

                if (Revision > 0)
                {
                    Mvx.TaggedTrace("rev", $"Decrement as Revision({Revision}) > 1");
                    Revision--;
                }

                Mvx.TaggedTrace("rev", $"Publish UndoMesssage({Revision})");

                Messenger?.Publish(new UndoMesssage(this, Revision));
            }
            // Force the revision to load up a "Redo" possibility
            IncrementRevision();
        }

        /// <summary>
        /// The RedoMesssage carries the revision before the step, e.g. Revision 4 under ceiling 5
        /// publishes 4 and then becomes 5.
        /// </summary>
        public void Redo()
        {
            Mvx.TaggedTrace("rev", $"Redo");
            using (new SuspendUndoCapturing(this))
            {
                if (Revision < HighestRevision)
                {
                    Mvx.TaggedTrace("rev", $"Publish RedoMesssage({Revision})");
                    Messenger?.Publish(new RedoMesssage(this, Revision));
                }


                if (Revision < HighestRevision)
                {
                    Mvx.TaggedTrace("rev", $"Decrement as Revision({Revision}) < {HighestRevision}");
                    Revision++;
                }

                IsRevisionClean = true;
            }
        }

        /// <summary>
        /// The variant's Configuration is set before UpdateWindows, which then adds or removes
        /// windows to match the new variant's MaxWindows and fixes their qualities.
        /// </summary>
        public void ChangeVariant(string modelID)
        {
            Variant = ProductVariantFactory.Create(modelID);
            Variant.Configuration = this;
            UpdateWindows();
            RaiseAllPropertiesChanged();
        }

        [InternalOnlyProperty]
        public int NumberOfSlots => Variant.NumberOfSlots;

        [InternalOnlyProperty]
        public SelectionState SelectionState { get; }

        [InternalOnlyProperty]
        public SystemSettings SystemSettings { get; }

        [InternalOnlyProperty]
        public SecuritySettings Security { get; }

        [InternalOnlyProperty]
        public CertificateSettings CertificateSettings { get; }

        [InternalOnlyProperty]
        public EthernetSettings EthernetSettings { get; }

        [InternalOnlyProperty]
        public DeviceResources Resources { get; }

        [InternalOnlyProperty]
        public TimeSettings TimeSettings { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Slot> Slots { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Window> Windows { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Region> Regions { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Canvas> Canvases { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Layout> Layouts { get; }

        [InternalOnlyProperty]
        public ObservableNotifiableCollection<Storyboard> Storyboards { get; }

        public bool FixedWindowQuality { get; set; }

        /// <summary>
        /// Set by its initializer before the constructor body runs, so ModelBuilder there comes
        /// from UnknownProductVariant.
        /// </summary>
        [InternalOnlyProperty]
        public BaseProductVariant Variant { get; set; } = new UnknownProductVariant();

        [InternalOnlyProperty]
        public FrontPanel FrontPanel { get; set; }

        private ConfigurationInfo _configurationInfo;

        /// <summary>
        /// Set through Set so a change is reported to bindings; it is replaced as a whole by
        /// UpdateConfigurationInfo.
        /// </summary>
        public ConfigurationInfo ConfigurationInfo
        {
            get { return _configurationInfo; }
            set { Set(ref _configurationInfo, value); }
        }

        [InternalOnlyProperty]
        public string FileName { get; set; } = string.Empty;

        public CORIOmaster()
        {
            SelectionState = ModelBuilder.Create<SelectionState>(new { configuration = this });
            SystemSettings = ModelBuilder.Create<SystemSettings>(new { configuration = this });
            CertificateSettings = ModelBuilder.Create<CertificateSettings>(new { configuration = this });
            Security = ModelBuilder.Create<SecuritySettings>(new { configuration = this });
            Resources = ModelBuilder.Create<DeviceResources>(new { configuration = this });
            EthernetSettings = ModelBuilder.Create<EthernetSettings>(new { configuration = this });
            TimeSettings = ModelBuilder.Create<TimeSettings>(new { configuration = this });
            Slots = ModelBuilder.Create<ObservableNotifiableCollection<Slot>>(null);
            Windows = ModelBuilder.Create<ObservableNotifiableCollection<Window>>(null);
            Regions= ModelBuilder.Create<ObservableNotifiableCollection<Region>>(null);
            Canvases = ModelBuilder.Create<ObservableNotifiableCollection<Canvas>>(null);
            Layouts = ModelBuilder.Create<ObservableNotifiableCollection<Layout>>(null);
            Storyboards = ModelBuilder.Create<ObservableNotifiableCollection<Storyboard>>(null);
            FrontPanel = ModelBuilder.Create<FrontPanel>(new { configuration = this });

            // Each canvas added later also gets its window list watched, so adding or removing
            // windows on any canvas refreshes ConfigurationInfo.
            Canvases.CollectionChanged += Canvases_CollectionChanged;
            Windows.ItemPropertyChanged += Windows_ItemPropertyChanged;
        }

        private void Windows_ItemPropertyChanged(object sender, ItemPropertyChangedEventArgs args)
        {
            // Only a change to the window property named "WDPQ" recomputes the statistics; other
            // window property changes are ignored.
            if (args.PropertyName == "WDPQ")
            {
                UpdateConfigurationInfo();
            }
        }

        private void Canvases_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // When NewItems is null, the comparison with a null count is false and the loop is
            // skipped, as for a removal.
            for (int i = 0; i < e.NewItems?.Count; ++i)
            {
                (e.NewItems[i] as Canvas).WindowList.CollectionChanged += WindowList_CollectionChanged;
            }

            UpdateConfigurationInfo();
        }

        private void WindowList_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            UpdateConfigurationInfo();
        }

        public void UpdateConfigurationInfo()
        {
            // Statistics come from the variant's quality provider, so they follow the current
            // variant's rules.
            ConfigurationInfo = Variant.WindowQualityProvider.GenerateStatistics(this);
        }

        #region Remaining windows

        // How many more windows of each quality the selected canvas can take, from ConfigurationInfo.
        [InternalOnlyProperty]
        public int RemainingEHQWindows => RemainingWindows("EHQ");

        [InternalOnlyProperty]
        public int RemainingHQWindows => RemainingWindows("HQ");

        [InternalOnlyProperty]
        public int RemainingPreviewWindows => RemainingWindows("Preview");

        /// <summary>
        /// Returns 0 when there are no statistics yet or when the selected canvas has no entry in
        /// them.
        /// </summary>
        private int RemainingWindows(string windowQuality)
        {
            var canvasInfo = ConfigurationInfo?.CanvasInfos.FirstOrDefault(c => c.Canvas == SelectionState.SelectedCanvas);
            return canvasInfo?.WindowInfoForEachQuality[windowQuality]?.AvailableWindows ?? 0;
        }

        #endregion

        #region Allinputs

        [InternalOnlyProperty]
        public IEnumerable<InputConnector> AllInputs
        {
            get
            {
                return Slots
                    .Where(s => s.Card is IInputCard)
                    .SelectMany(ic => (ic.Card as IInputCard).InputConnectors);
            }
        }

        [InternalOnlyProperty]
        public IEnumerable<IAudioInputConnector> AllInputsAudioSupport
        {
            get
            {
                return AllInputs
                    .OfType<IAudioInputConnector>()
                    .Where(i => i.AudioEnable == AudioEnable.On);
            }
        }

        /// <summary>
        /// NoInputConnector always comes first, ahead of every real input, giving a "none" choice
        /// for pickers.
        /// </summary>
        public IEnumerable<InputConnector> AllInputsWithNoInput
        {
            get
            {
                yield return InputConnector.NoInputConnector;

                foreach (var connector in AllInputs)
                {
                    yield return connector;
                }
            }
        }


        [InternalOnlyProperty]
        public IEnumerable<VideoInputConnector> AllVideoInputs
        {
            get
            {
                return AllInputs.OfType<VideoInputConnector>();
            }
        }

        [InternalOnlyProperty]
        public IEnumerable<AudioInputConnector> AllAudioInputs
        {
            get
            {
                return AllInputs.OfType<AudioInputConnector>();
            }
        }

        [InternalOnlyProperty]
        public IEnumerable<OutputConnector> AllOutputs
        {
            get
            {
                return Slots
                    .Where(s => s.Card is IOutputCard)
                    .SelectMany(ic => (ic.Card as IOutputCard).OutputConnectors);
            }
        }

        [InternalOnlyProperty]
        public IEnumerable<VideoOutputConnector> AllVideoOutputs
        {
            get
            {
                return AllOutputs.OfType<VideoOutputConnector>();
            }
        }

        [InternalOnlyProperty]
        public IEnumerable<AudioOutputConnector> AllAudioOutputs
        {
            get
            {
                return AllOutputs.OfType<AudioOutputConnector>();
            }
        }

        /// <summary>
        /// Same leading NoInputConnector, followed only by video inputs whose CanLockTo is true.
        /// </summary>
        public IEnumerable<VideoInputConnector> LockableInputsWithNoInput
        {
            get
            {
                yield return InputConnector.NoInputConnector;
                foreach (var input in AllVideoInputs.Where(i => i.CanLockTo))
                {
                    yield return input;
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds a new AliasChecker on each call, passing self so the caller's own object can be
        /// told apart from the others.
        /// </summary>
        public bool IsAliasUsed(string alias, DaltalinBase self)
        {
            return new AliasChecker(this).IsAliasUsed(alias, self);
        }

        #region Helpers

        [InternalOnlyProperty]
        public IEnumerable<DaltalinBase> Aliases
        {
            get
            {
                return new List<IEnumerable<DaltalinBase>>()
                {
                    Slots, AllInputs, AllOutputs, Windows, Canvases, Layouts, Regions, Storyboards
                }.SelectMany(o => o);
            }
        }

        /// <summary>
        /// Windows animated by storyboards of other canvases are excluded, then the first remaining
        /// window with no canvas is returned, or null when none is left.
        /// </summary>
        public Window NextFreeWindowFor(Canvas canvas)
        {
            var windowsWithoutCanvasInUse = Storyboards.Where(s => s.Canvas != canvas)
                    .SelectMany(s => s.Animations.Where(a => a.TargetObject is Window).Select(a => a.TargetObject as Window))
                    .Distinct();

            return Windows.Except(windowsWithoutCanvasInUse).FirstOrDefault(w => w.Canvas == Canvas.NoCanvas);
        }

        /// <summary>
        /// Each window appears once even when several of the canvas's storyboards animate it.
        /// </summary>
        public IEnumerable<Window> WindowsInStoryboardsUsedBy(Canvas canvas)
        {
            return Storyboards.Where(s => s.Canvas == canvas)
                    .SelectMany(s => s.Animations.Where(a => a.TargetObject is Window).Select(a => a.TargetObject as Window))
                    .Distinct();
        }

        /// <summary>
        /// An output qualifies only when it has no layout and every video output on its card is
        /// either unassigned or already on this layout, so one card's outputs are not split across
        /// two layouts.
        /// </summary>
        public IEnumerable<VideoOutputConnector> AvailableOutputsFor(Layout layout)
        {
            return AllVideoOutputs
                    .Where(o => o.Layout == Layout.NoLayout)
                    .Where(o => (o.Card as OutputCard).OutputConnectors.OfType<VideoOutputConnector>().All(c => c.Layout == layout || c.Layout == Layout.NoLayout));
        }
        #endregion

        /// <summary>
        /// When several resolutions share the name, the last one wins; with no match NullResolution
        /// is returned.
        /// </summary>
        public Resolution ResovleResolution(string name)
        {
            return Resources.Resolutions.Where(r => r.Name == name).DefaultIfEmpty(Resolution.NullResolution).Last();
        }

        #region Load helpers

        /// <summary>
        /// Runs after a configuration is read in: windows get unique numbers, then qualities are
        /// fixed, then storyboard usage is marked on the windows.
        /// </summary>
        public void LoadingComplete()
        {
            new AllocateUniqueWindowNumbering(this).Apply();
            FixWindowQualities();
            new AssignWindowUsedInStoryboards(this).Apply();
        }

        /// <summary>
        /// Example: MaxWindows 8 with 6 windows adds windows 7 and 8; with 10 it removes windows 10
        /// and 9, last first.
        /// </summary>
        public void UpdateWindows()
        {
            while (Variant.MaxWindows != Windows.Count)
            {
                if (Windows.Count < Variant.MaxWindows)
                {
                    AddNewWindow();
                }
                else
                {
                    RemoveLastWindowAndReferences();
                }
            }

            FixWindowQualities();
        }

        public void FixWindowQualities()
        {
            new FixWindowQuality(this, Variant.WindowQualityProvider).Apply();
        }

        /// <summary>
        /// Only reached when Windows.Count exceeds MaxWindows, so the list is not empty here.
        /// Canvas and animation references are removed before the window itself, so nothing still
        /// points to a window that has left the list.
        /// </summary>
        private void RemoveLastWindowAndReferences()
        {
            var last = Windows.Last();

            // Remove them from all the canvases
            foreach (var canvas in Canvases)
            {
                canvas.WindowList.Remove(last);
            }

            // Remove animations, that include this
            RemoveAnimationsWith(last);

            // Remove it
            Windows.Remove(last);
        }

        public void RemoveAnimationsWith(Window windowToRemove)
        {
            foreach (var storyboard in Storyboards)
            {
                storyboard.RemoveAnimationsWith(windowToRemove);
            }
        }

        /// <summary>
        /// Numbers run on from the current count, so windows added in sequence are numbered 1, 2, 3
        /// and so on.
        /// </summary>
        private void AddNewWindow()
        {
            var number = Windows.Count + 1;

            var window = ModelBuilder.Create<Window>(new { configuration = this, number });
            Windows.Add(window);
        }
        #endregion

        /// <summary>
        /// Only these six collections are checked; inputs, outputs and the settings objects are not
        /// consulted.
        /// </summary>
        public override bool HasChanges()
        {
            return new List<IEnumerable<DaltalinBase>>() { Slots, Windows, Canvases, Layouts, Storyboards, Regions }
                    .SelectMany(o => o)
                    .Any(o => o.HasChanges());
        }
    }
}

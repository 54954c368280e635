/*
 * Lists the named storyboards belonging to one canvas and tracks which one is loaded. Start
 * snapshots the matching storyboards into view models, subscribes to preset-take messages and
 * picks the canvas's current storyboard; each later take message moves LoadedStoryboardViewModel
 * to the storyboard with the taken number. Disposal unsubscribes and disposes the collection.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
    public class MWPStoryboardsViewModel : BaseViewModel
	{
        private Canvas _canvas;
        private MWPStoryboardViewModel _loadedStoryboardViewModel;

        public ObservableViewModelCollection<MWPStoryboardViewModel, Storyboard> StoryboardViewModels { get; private set; }
        public Canvas Canvas
        {
            get { return _canvas; }
            set { _canvas = value; RaisePropertyChanged(nameof(Canvas)); }
        }

        [MvxInject]
        public IPresetProvider PresetProvider { get; set; }

        public MWPStoryboardViewModel LoadedStoryboardViewModel
        {
            get { return _loadedStoryboardViewModel; }
            set { _loadedStoryboardViewModel = value; RaisePropertyChanged(nameof(LoadedStoryboardViewModel)); }
        }

        /// <summary>
        /// Kept so disposal can unsubscribe; it stays null when no messenger is available.
        /// </summary>
        private MvxSubscriptionToken _presetTakeToken;

        public override void Start()
        {
            // Canvas must be set before Start. Storyboards with a null or empty name are left out,
            // and the filtered result is copied, so later changes to the configuration list are
            // not reflected here.
            var storyboards = new ObservableCollection<Storyboard>(ConfigurationService.Configuration.Storyboards.Where(s => s.Canvas == Canvas && !string.IsNullOrEmpty(s.Name)));
            StoryboardViewModels = new ObservableViewModelCollection<MWPStoryboardViewModel, Storyboard>(storyboards,
                        s => Providers.ObjectCreator.CreateAndStart<MWPStoryboardViewModel>(new { storyboard = s }));
            _presetTakeToken = Messenger?.Subscribe<PresetTakeMessage>(OnPresetTake);

            LoadedStoryboardViewModel = StoryboardViewModels.FirstOrDefault(s => s.Storyboard.Number == Canvas.StbdCurrent);
        }

        private void OnPresetTake(PresetTakeMessage obj)
        {
            // When no storyboard has the taken number, the loaded view model becomes null.
            LoadedStoryboardViewModel = StoryboardViewModels.FirstOrDefault(s => s.Storyboard.Number == obj.Number);
        }

        protected override void OnDisposeManaged()
        {
            Messenger?.Unsubscribe<PresetTakeMessage>(_presetTakeToken);
            StoryboardViewModels.Dispose();
            StoryboardViewModels = null;
        }
    }
}

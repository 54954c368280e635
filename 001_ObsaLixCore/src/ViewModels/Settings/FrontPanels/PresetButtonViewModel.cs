/*
 * Edits the preset a front panel button recalls, shown as a zero-based StoryboardIndex. Create
 * loads it from the one-based Button.Preset and Save adds one back, so preset 3 shows as index 2.
 * Every set, including the one in Create, publishes a selection-changed message when a messenger
 * is present.
 */
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class PresetButtonViewModel : ButtonViewModelBase
    {
        private int _storyboardIndex;

        public int StoryboardIndex
        {
            get
            {
                return _storyboardIndex;
            }
            set
            {
                _storyboardIndex = value;
                Messenger?.Publish(new FrontPanelMappingItemSelectionChanged(this));
            }
        }

        public override void Create(FrontPanelButton button)
        {
            base.Create(button);

            StoryboardIndex = Button.Preset - 1;
        }

        public override void Save()
        {
            Button.Preset = StoryboardIndex + 1;
        }
    }
}

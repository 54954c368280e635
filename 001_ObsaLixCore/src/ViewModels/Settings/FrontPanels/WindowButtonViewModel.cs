/*
 * Edits the window a front panel button targets as a zero-based WindowIndex. Create loads it from
 * the one-based Button.Window and Save adds one back, so window 1 shows as index 0. Each set
 * publishes a selection-changed message when a messenger is present.
 */
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class WindowButtonViewModel : ButtonViewModelBase
    {
        private int _windowIndex;

        public int WindowIndex
        {
            get
            {
                return _windowIndex;
            }
            set
            {
                _windowIndex = value;
                Messenger?.Publish(new FrontPanelMappingItemSelectionChanged(this));
            }
        }

        public override void Create(FrontPanelButton button)
        {
            base.Create(button);

            WindowIndex = Button.Window - 1;
        }

        public override void Save()
        {
            Button.Window = WindowIndex + 1;
        }
    }
}

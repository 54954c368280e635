/*
 * Window mapping mode. Create adds one WindowButtonViewModel per front panel button via
 * ObjectCreator and appends to Buttons without clearing it. Save walks Buttons in order and has
 * each one write its one-based window number back to its model.
 */
using System.Collections.Generic;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class WindowModeViewModel : MappingModeViewModelBase
    {
        public List<WindowButtonViewModel> Buttons { get; set; } = new List<WindowButtonViewModel>();

        public override void Create(CORIOmaster configuration)
        {
            base.Create(configuration);

            // Create the buttons
            foreach (var button in FrontPanel.Buttons)
            {
                Buttons.Add(ObjectCreator.Create<WindowButtonViewModel>(new { button }));
            }
        }

        public override void Save()
        {
            Buttons.ForEach(b => b.Save());
        }
    }
}

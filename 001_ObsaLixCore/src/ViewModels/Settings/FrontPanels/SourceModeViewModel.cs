/*
 * Source mapping mode. Create adds one SourceButtonViewModel per front panel button, built by
 * ObjectCreator from an anonymous object holding the button, and does not clear earlier entries.
 * Save has each button write its chosen input back to its model.
 */
using System.Collections.Generic;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class SourceModeViewModel : MappingModeViewModelBase
    {
        public List<SourceButtonViewModel> Buttons { get; set; } = new List<SourceButtonViewModel>();

        public override void Create(CORIOmaster configuration)
        {
            base.Create(configuration);

            // Create the buttons
            foreach (var button in FrontPanel.Buttons)
            {
                Buttons.Add(ObjectCreator.Create<SourceButtonViewModel>(new { button }));
            }
        }

        public override void Save()
        {
            Buttons.ForEach(b => b.Save());
        }
    }
}

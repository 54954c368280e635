/*
 * Builds one preset button view model per front panel button and marks every button whose
 * storyboard index is shared with another; the panel's HasError reflects those marks after
 * ApplyRules runs.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Providers;
using System.Collections.Generic;
using System.Linq;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class PresetModeViewModel : MappingModeViewModelBase
    {
        public List<PresetButtonViewModel> Buttons { get; set; } = new List<PresetButtonViewModel>();

        public override bool HasError => Buttons.Any(m => m.HasError);

        public override void Create(CORIOmaster configuration)
        {
            base.Create(configuration);

            foreach (FrontPanelButton button in FrontPanel.Buttons)
            {
                Buttons.Add(ObjectCreator.Create<PresetButtonViewModel>(new Parameter<FrontPanelButton>(button)));
            }
        }

        public override void ApplyRules()
        {
            // Buttons sharing a storyboard index are all errors, e.g. indices 1, 1, 2 mark both
            // buttons with 1 and leave the one with 2 clear.
            IEnumerable<PresetButtonViewModel> errors = Buttons
                .GroupBy(bvm => bvm.StoryboardIndex)
                .Where(g => g.Count() > 1)
                .SelectMany(g => g);

            // Clearing the others first removes marks left from an earlier duplicate.
            Buttons.Except(errors).ForEach(b => b.HasError = false);

            errors.ForEach(b => b.HasError = true);

            RaisePropertyChanged(nameof(HasError));
        }

        public override void Save()
        {
            Buttons.ForEach(b => b.Save());
        }
    }
}

/*
 * Limits every slot of a 3540 configuration to IC3540SupportCard cards and registers five
 * backplane rules in order of rising AllowedInputs. For a new configuration, slots 17 and 18 are
 * taken out of rule evaluation. Slot 17 gets no cards and no categories, while slot 18 offers only
 * a NoCard and an audio card.
 */
using System.Linq;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
    public class C3540ViewModel : RuledBasedConfigurationViewModel
    {
        protected override void AfterPolulateViewModels()
        {
            SlotViewModels.ForEach(s => s.SupportedCards.RemoveAll(c =>!(c is IC3540SupportCard)));            
        }

        protected override void OnCreateRules()
        {
            // Order matters because OnApplyRules takes the first rule whose AllowedInputs is at
            // least the highest input slot number. For example, an input card in slot 9 selects
            // the 9/7 rule, and the 12 and 14 rules also contribute categories.
            Rules.Add(new BackPlaneRule { AllowedInputs = 5, AllowedOutputs = 14, MaximumInputChannels = 10, MaximumOutputChannels = 28});
            Rules.Add(new BackPlaneRule { AllowedInputs = 8, AllowedOutputs = 10, MaximumInputChannels = 0, MaximumOutputChannels = 0 });
            Rules.Add(new BackPlaneRule { AllowedInputs = 9, AllowedOutputs = 7, MaximumInputChannels = 0, MaximumOutputChannels = 0 });
            Rules.Add(new BackPlaneRule { AllowedInputs = 12, AllowedOutputs = 6, MaximumInputChannels = 24, MaximumOutputChannels = 12 });
            Rules.Add(new BackPlaneRule { AllowedInputs = 14, AllowedOutputs = 4, MaximumInputChannels = 0, MaximumOutputChannels = 0});

            if (IsNewConfig)
            {                
                var slot17 = SlotViewModels.First(s => s.Number == 17);
                slot17.ExcludedFromRules = true;
                slot17.SupportedCards.Clear();
                // Because the slot is excluded, OnApplyRules never replaces this None value.
                slot17.AllowedCardCategories = AllowedCardCategory.None;
                var slot18 = SlotViewModels.First(s => s.Number == 18);
                slot18.ExcludedFromRules = true;
                slot18.SupportedCards.Clear();
                slot18.SupportedCards.Add(Configuration.ModelBuilder.Create<NoCard>(new {Configuration = Configuration}));
                slot18.SupportedCards.Add(Configuration.ModelBuilder.Create<Audio2Input4OutputCard>(new {Configuration = Configuration}));
                // The NoCard was added first, so slot 18 starts out empty.
                slot18.Card = slot18.SupportedCards.First();
            }
        }
    }
}

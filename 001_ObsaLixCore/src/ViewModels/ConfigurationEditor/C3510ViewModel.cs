/*
 * Limits every slot of a 3510 configuration to cards implementing IC3510SupportCard and installs a
 * single backplane rule. For a new configuration, slot 6 is pinned to a lone DVIU2InputCard.
 */
using System.Linq;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
    public class C3510ViewModel : RuledBasedConfigurationViewModel
    {
        protected override void AfterPolulateViewModels()
        {
            SlotViewModels.ForEach(s => s.SupportedCards.RemoveAll(c => !(c is IC3510SupportCard)));
        }

        protected override void OnCreateRules()
        {
            Rules.Add(new BackPlaneRule { AllowedInputs = 6, AllowedOutputs = 5, MaximumInputChannels = 12, MaximumOutputChannels = 12 });

            if (IsNewConfig)
            {
                //The slot 6 in 3510 supports only the DVI input card
                var slot = SlotViewModels.First(s => s.Number == 6);
                // Excluding the slot keeps OnApplyRules from overwriting the Input category set on
                // the next line.
                slot.ExcludedFromRules = true;
                slot.AllowedCardCategories = AllowedCardCategory.Input;
                // First throws if the IC3510SupportCard filter has already removed every
                // DVIU2InputCard from this slot.
                var card = slot.SupportedCards.Where(c => c is DVIU2InputCard).First();
                slot.SupportedCards.Clear();
                slot.SupportedCards.Add(card);
                slot.Card = card;
            }
        }
    }
}

/*
 * Sets up the rule-based editor for MWP: every slot keeps only cards that implement
 * IMWPSupportCard, and a backplane rule allows two input cards and one output card, with four
 * input and two output channels.
 */
using System.Linq;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
	public class MWPViewModel : RuledBasedConfigurationViewModel
	{
		protected override void AfterPolulateViewModels()
		{
			SlotViewModels.ForEach(s =>
			{
				s.SupportedCards.RemoveAll(c => !(c is IMWPSupportCard));
			});
		}

		protected override void OnCreateRules()
		{
			Rules.Add(new BackPlaneRule()
			{
				AllowedInputs = 2,
				AllowedOutputs = 1,
				MaximumInputChannels = 4,
				MaximumOutputChannels = 2
			});

			// A new configuration pins slot 4 to an SPDIF1OutputCard that is excluded from the
			// rules; First throws if no slot has number 4.
			if (IsNewConfig)
			{
				var slotForced = SlotViewModels.First(s => s.Number == 4);
				slotForced.ExcludedFromRules = true;
				slotForced.AllowedCardCategories = AllowedCardCategory.Output;
				var requiredCard = Configuration.ModelBuilder.Create<SPDIF1OutputCard>(new { configuration = Configuration });
				slotForced.SupportedCards.Clear();
				slotForced.SupportedCards.Add(requiredCard);
				slotForced.Card = requiredCard;
			}
		}
	}
}

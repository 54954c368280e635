/*
 * Sets up the rule-based editor for C3503: every slot keeps only cards that implement
 * IC3503SupportCard, and a backplane rule allows three input and three output cards with up to six
 * channels each.
 */
using System.Linq;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
	public class C3503ViewModel : RuledBasedConfigurationViewModel
	{
		protected override void AfterPolulateViewModels()
		{
			SlotViewModels.ForEach(s =>
			{
				s.SupportedCards.RemoveAll(c => !(c is IC3503SupportCard));
			});
		}

		protected override void OnCreateRules()
		{
			Rules.Add(new BackPlaneRule()
			{
				AllowedInputs = 3,
				AllowedOutputs = 3,
				MaximumInputChannels = 6,
				MaximumOutputChannels = 6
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

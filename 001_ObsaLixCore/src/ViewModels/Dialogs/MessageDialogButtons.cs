/*
 * Names the button a message dialog returned and the button sets it can show, from affirmative
 * alone up to two auxiliaries.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum MessageDialogButtons
    {
		Negative,
		Affirmative,
		FirstAuxiliary,
		SecondAuxiliary
    }

	public enum MessageDialogOptions
	{
		Affirmative,
		AffirmativeAndNegative,
		AffirmativeAndNegativeAndSingleAuxiliary,
		AffirmativeAndNegativeAndDoubleAuxiliary,
		DestructiveAffirmativeAndNegative
	}
}

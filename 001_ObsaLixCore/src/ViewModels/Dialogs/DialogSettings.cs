/*
 * Plain bag of per-dialog presentation options, with OK and Cancel labels by default, empty
 * auxiliary labels and IsModel set to true.
 */
namespace ObsaLix.Core.ViewModels.Dialogs {

    public class DialogSettings {

        public bool IsModel { get; set; } = true;

        public string AffirmativeButtonText { get; set; } = "OK";

        public string NegativeButtonText { get; set; } = "Cancel";

        public string FirstAuxiliaryButtonText { get; set; } = "";

        public string SecondAuxiliaryButtonText { get; set; } = "";

    }

}

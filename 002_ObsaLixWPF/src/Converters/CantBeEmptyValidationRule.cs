using System.Globalization;
using System.Windows.Controls;

namespace ObsaLix.WPF.Converters
{
    /// <summary>
    /// Fails with "Cannot be empty" for null, an empty string, or any non-string value; text made
    /// only of whitespace passes.
    /// </summary>
    public class CantBeEmptyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
            if (string.IsNullOrEmpty(value as string)) {
                return new ValidationResult(false, "Cannot be empty");
            }

            return ValidationResult.ValidResult;
        }
    }
}

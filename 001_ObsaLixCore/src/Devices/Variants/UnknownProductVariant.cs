/*
 * Serves as the fallback variant when no model prefix matches. Its name and model are "Unknown",
 * and it sets no input, output or window limits or feature flags. It grants no access tokens and
 * has its own window quality provider.
 */
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Variants
{
    [ProductVariant(ModelID)]
    public class UnknownProductVariant : BaseProductVariant
    {
        public const string ModelID = "Unknown";

        public UnknownProductVariant()
        {
            Name = ModelID;
            Model = ModelID;

            // Zero slots, like the other counts left unset here, which also stay at zero.
            NumberOfSlots = 0;

            WindowQualityProvider = ObjectCreator.Create<UnknownVariableWindowQualityProvider>();

        }
    }
}

/*
 * Describes the CORIOview model: 2 inputs, 1 output, 4 slots, and 8 windows both in total and on
 * the canvas. It adds no access tokens, so its list stays empty. No audio sub-flags are set, so
 * they read false even though SupportsAudio is on.
 */
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Variants
{
    [ProductVariant(ModelID)]
    public class MWPProductVariant : BaseProductVariant
    {
        /// <summary>
        /// The trailing dash makes this a prefix, so any model ID beginning with "MWP-" maps here.
        /// </summary>
        public const string ModelID = "MWP-";

        public MWPProductVariant()
        {
            
            RootName = "CORIOview";
            Name = "CORIOview";
            Model = ModelID;
            MaxInputs = 2;
            MaxOutputs = 1;
            NumberOfSlots = 4;
            MaxWindows = 8;
            MaxWindowsOnCanvas = 8;
            SupportsAudio = true;
            HasFrontPanel = true;
            SupportsStandby = true;
            // This is the only shown variant that replaces the default ModelBuilder.
            ModelBuilder = new MWPModelBuilder();

            WindowQualityProvider = ObjectCreator.Create<MWPVariableWindowQualityProvider>();
        }
    }
}

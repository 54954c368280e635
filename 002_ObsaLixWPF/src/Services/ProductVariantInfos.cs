/*
 * Empty marker classes, one per product variant. A vendor's SupportedProductVariants list holds
 * instances of them, so the type of each instance is the only information it carries.
 */
namespace ObsaLix.Core.Devices.Variants
{
    /// <summary>
    /// A product variant a vendor's build supports; each subclass names one.
    /// </summary>
    public abstract class BaseProductVariantInfo
    {
    }

    public class VWP1S20ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class VWP1S6ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class VWP1S4ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class VWP2S17ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class VWP2S17m4ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class VWP2S3m4ProductVariantInfo : BaseProductVariantInfo
    {
    }

    public class MWPProductVariantInfo : BaseProductVariantInfo
    {
    }
}

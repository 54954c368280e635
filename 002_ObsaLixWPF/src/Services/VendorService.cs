using System.Collections.Generic;
using ObsaLix.Core.Devices.Variants;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Holds the vendor the launcher sets at startup: the product variants this build supports.
    /// </summary>
    public interface IVendorService
    {
        VendorBase Vendor { get; set; }
    }

    public class VendorService : IVendorService
    {
        public VendorBase Vendor { get; set; }
    }

    /// <summary>
    /// A vendor's build of the program; the launcher's Vendor fills the supported variants.
    /// </summary>
    public abstract class VendorBase
    {
        public List<BaseProductVariantInfo> SupportedProductVariants { get; set; }
    }
}

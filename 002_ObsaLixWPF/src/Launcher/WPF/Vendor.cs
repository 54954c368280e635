/*
 * Declares the product variants this launcher supports; App.DoSetup assigns a new Vendor to the
 * resolved IVendorService, so this list is what that service receives.
 */
using ObsaLix.Core.Devices.Variants;
using ObsaLix.Core.Services;
using System.Collections.Generic;

namespace Launcher.WPF
{
    public class Vendor : VendorBase
    {
        public Vendor()
        {
            // A new list is assigned before the seven adds below, and it keeps them in the order
            // they are added.
            SupportedProductVariants = new List<BaseProductVariantInfo>();
            SupportedProductVariants.Add(new VWP1S20ProductVariantInfo());
            SupportedProductVariants.Add(new VWP1S6ProductVariantInfo());
            SupportedProductVariants.Add(new VWP1S4ProductVariantInfo());
            SupportedProductVariants.Add(new VWP2S17ProductVariantInfo());
            SupportedProductVariants.Add(new VWP2S17m4ProductVariantInfo());
            SupportedProductVariants.Add(new VWP2S3m4ProductVariantInfo());
            SupportedProductVariants.Add(new MWPProductVariantInfo());
        }
    }
}

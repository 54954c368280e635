/*
 * A CORIOmaster variant that takes new configurations from the C3510 factory and inherits
 * everything else.
 */
using ObsaLix.Core.Configurations;

namespace ObsaLix.Core.Services.Products
{
    public class C3510ProductServiceVariant : CORIOmasterProductServiceVariant
    {
        public override IConfiguration CreateConfiguration()
        {
            return new C3510ConfigurationFactory().Create();
        }
    }
}

/*
 * A CORIOmaster variant that takes new configurations from the C3503 factory and inherits
 * everything else.
 */
using ObsaLix.Core.Configurations;

namespace ObsaLix.Core.Services.Products
{
    public class C3503ProductServiceVariant : CORIOmasterProductServiceVariant
    {
        public override IConfiguration CreateConfiguration()
        {
            return new C3503ConfigurationFactory().Create();
        }
    }
}

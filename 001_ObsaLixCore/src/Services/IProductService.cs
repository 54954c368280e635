/*
 * Sets up for a model number and exposes the product variant and each role's landing page type.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Services.Products;

namespace ObsaLix.Core.Services
{
    public interface IProductService
    {
		void SetupFor(string modelNumber);
		ProductServiceVariantBase Product { get; }
		System.Type GetLandingPageForUserRole(UserRole userRole);
    }
}

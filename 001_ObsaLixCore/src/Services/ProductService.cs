/*
 * Chooses a product variant from the prefix of a model number and passes landing-page lookups on
 * to it. SetupFor must run before GetLandingPageForUserRole, otherwise Product is null. Replacing
 * the variant through the Product setter cleans up the old one before initialising the new one and
 * raising a change notification.
 */
using System;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services.Products;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.Services
{
    public class ProductService : MvxNotifyPropertyChanged, IProductService
    {
        private ProductServiceVariantBase _product;

        public ProductServiceVariantBase Product
        {
            get
            {
                return _product;
            }
            private set
            {
                // The outgoing variant is cleaned up before the new one is initialised; a null on
                // either side is skipped.
                _product?.CleanUp();
                _product = value;
                _product?.Initialise();

                RaisePropertyChanged(() => Product);
            }
        }

        /// <summary>
        /// Matches on prefix, so "C3-510-x" picks the C3510 variant. A null model number throws
        /// NullReferenceException, and an unknown prefix throws NotSupportedException.
        /// </summary>
        public void SetupFor(String modelNumber)
        {
            if (modelNumber.StartsWith("C3-540"))
                Product = ObjectCreator.Create<C3540ProductServiceVariant>(); 
            else if (modelNumber.StartsWith("C3-510"))
                Product = ObjectCreator.Create<C3510ProductServiceVariant>(); 
            else if (modelNumber.StartsWith("C3-503"))
                Product = ObjectCreator.Create<C3503ProductServiceVariant>();
            else if (modelNumber.StartsWith("MWP-"))
                Product = ObjectCreator.Create<MWPProductServiceVariant>();
            else
                throw new NotSupportedException("Unsupported product!");

        }

        public Type GetLandingPageForUserRole(UserRole userRole)
        {
            return Product.GetLandingPageForUserRole(userRole);
        }
    }
}

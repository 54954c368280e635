using System;
using ObsaLix.Core.Configurations;
using ObsaLix.Core.Model;

namespace ObsaLix.Core.Services.Products
{
    /// <summary>
    /// The product-dependent part of ProductService. ProductService calls Initialise when it
    /// chooses a variant and CleanUp when it replaces it.
    /// </summary>
    public abstract class ProductServiceVariantBase
    {
        /// <summary>
        /// Extension of this product's configuration files, without the dot.
        /// </summary>
        public abstract string FileExtension { get; }

        /// <summary>
        /// A new configuration from the product's factory, with empty slots; a pull or the
        /// configuration editor fits the cards afterwards.
        /// </summary>
        public abstract IConfiguration CreateConfiguration();

        public abstract Type GetLandingPageForUserRole(UserRole userRole);

        /// <summary>
        /// Called once a device of this product is logged in and its settings are read.
        /// </summary>
        public virtual void Connected()
        {
        }

        /// <summary>
        /// Registers the providers that this product's pages inject.
        /// </summary>
        public virtual void Initialise()
        {
        }

        public virtual void CleanUp()
        {
        }
    }
}

/*
 * Builds the product variant for a model ID. It scans the creatable types in the assembly that
 * holds BaseProductVariant and keeps those whose ProductVariantAttribute model is a prefix of the
 * ID. It instantiates the first match through ObjectCreator, or UnknownProductVariant when nothing
 * matches.
 */
using System;
using System.Linq;
using System.Reflection;

using ObsaLix.Core.Helpers;
using ObsaLix.Core.Providers;

using MvvmCross.Platform;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.Devices.Variants
{
    public static class ProductVariantFactory
    {
        public static BaseProductVariant Create(string modelID)
        {
            
            var typeinfo = typeof(BaseProductVariant).GetTypeInfo();
            // Every creatable subclass must carry ProductVariantAttribute, because First() throws
            // on one that lacks it. The prefix test means "MWP-200" selects MWPProductVariant,
            // while an ID with no matching prefix falls back to UnknownProductVariant.
            var type = typeinfo.Assembly.CreatableTypes().Inherits<BaseProductVariant>().
                Where(t => modelID.StartsWith((t.GetCustomAttributes(typeof(ProductVariantAttribute), true)
                    .First() as ProductVariantAttribute).Model)).
                DefaultIfEmpty(typeof(UnknownProductVariant)).
                First();
            return ObjectCreator.Create(type) as BaseProductVariant;
        }
    }
}

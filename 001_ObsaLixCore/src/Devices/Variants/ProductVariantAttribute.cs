/*
 * Tags a variant class with the model ID prefix the factory compares against; each class carries
 * at most one, and subclasses inherit it.
 */
using System;

namespace ObsaLix.Core.Devices.Variants
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true, AllowMultiple = false)]
    public class ProductVariantAttribute : Attribute
    {
        public ProductVariantAttribute(string model)
        {
            Model = model;
        }
        public string Model { get; private set; }
    }
}

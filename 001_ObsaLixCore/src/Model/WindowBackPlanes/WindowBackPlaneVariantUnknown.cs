/*
 * Variant named "Unknown" with ID 0 that keeps the base window limits.
 */
namespace ObsaLix.Core.Model.WindowBackPlanes
{
    public class WindowBackPlaneVariantUnknown : WindowBackPlaneVariant
    {
        public WindowBackPlaneVariantUnknown()
        {
            ID = 0;
            Name = "Unknown";
        }
    }
}

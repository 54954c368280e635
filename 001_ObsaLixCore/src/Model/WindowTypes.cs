/*
 * Explicit values from UHQ at 4096 down to PREVIEW at 0, each doubling from HQ at 1024; PREVIEW is
 * the default.
 */
namespace ObsaLix.Core.Model
{
    public enum WindowTypes
    {
        UHQ = 4096,
        EHQ = 2048,
        HQ = 1024,
        PREVIEW = 0
    }
}

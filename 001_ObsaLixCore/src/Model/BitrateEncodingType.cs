/*
 * VBR is 0 and CBR 1, so the default is VBR.
 */
namespace ObsaLix.Core.Model
{
    public enum BitrateEncodingType
    {
        VBR,
        CBR,
    }
}

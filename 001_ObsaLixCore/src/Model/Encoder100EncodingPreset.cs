/*
 * BetterSpeed is 0 and the default; BetterQuality is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum Encoder100EncodingPreset
    {
        BetterSpeed = 0,
        BetterQuality
    }
}

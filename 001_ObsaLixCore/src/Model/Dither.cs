/*
 * Off is 0 and On 1; the default is Off.
 */
namespace ObsaLix.Core.Model
{
    public enum Dither
    {
        Off, On
    }
}

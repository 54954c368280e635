/*
 * Off is 0 and the default.
 */
namespace ObsaLix.Core.Model
{
    public enum LabelColoursInvert
    {
        Off, On
    }
}

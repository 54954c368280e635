/*
 * Normal is 0 and the default; Overview is 1.
 */
namespace ObsaLix.Core.Model
{
    public enum Mode
    {
        Normal, Overview
    }
}

/*
 * Off is 0, Normal 1 and Projector 2.
 */
namespace ObsaLix.Core.Model
{
    public enum EdgeBlend_Mode
    {
        Off, Normal, Projector
    }


}

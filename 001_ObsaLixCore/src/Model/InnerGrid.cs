/*
 * Off is 0 through Bottom at 4; All is implicit and so 5.
 */
namespace ObsaLix.Core.Model
{
    public enum InnerGrid
    {
        Off = 0, Left=1, Right=2, Top=3, Bottom=4, All
    }
}

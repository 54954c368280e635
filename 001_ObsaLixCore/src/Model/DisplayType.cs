/*
 * None is 0, then Monitor and Projector; the default is None.
 */
namespace ObsaLix.Core.Model
{
    public enum DisplayType
    {
        None, Monitor, Projector
    }
}

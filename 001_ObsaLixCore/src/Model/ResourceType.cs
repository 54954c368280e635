/*
 * Six resource categories, System through Outputs, numbered 0 to 5.
 */
namespace ObsaLix.Core.Model
{
    public enum ResourceType
    {
        System,
        Windows,
        Layouts,
        Canvases,
        Inputs,
        Outputs
    }
}

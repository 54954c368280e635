/*
 * Exposes an input card's connectors through a read-only property.
 */
namespace ObsaLix.Core.Model
{
    public interface IInputCard
    {
        InputConnectorCollection InputConnectors { get; }
    }
}

/*
 * Concrete, instantiable SPDIF input that uses AudioInputConnector's behaviour unchanged.
 */
namespace ObsaLix.Core.Model
{
    public class SPDIFInputConnector : AudioInputConnector
    {
    }
}

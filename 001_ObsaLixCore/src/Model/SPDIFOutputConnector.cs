/*
 * SPDIF output connector that uses AudioOutputConnector's behaviour unchanged.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;

namespace ObsaLix.Core.Model
{
    public class SPDIFOutputConnector : AudioOutputConnector
    {
    }
}

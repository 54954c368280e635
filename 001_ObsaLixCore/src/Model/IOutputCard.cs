/*
 * Output card with its connectors and resolutions, and a call that applies lock values from a
 * referenced connector.
 */
using System.Collections.Generic;
namespace ObsaLix.Core.Model
{
    public interface IOutputCard
    {
        OutputConnectorCollection OutputConnectors { get; }

        IEnumerable<Resolution> Resolutions { get; }

        void ApplyLockValues(VideoOutputConnector referenced);
    }
}

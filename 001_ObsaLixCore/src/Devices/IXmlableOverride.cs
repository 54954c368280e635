/*
 * Lets a type write itself into and read itself from an XElement through a serialize manager.
 */
using System.Xml.Linq;

namespace ObsaLix.Core.Devices
{
    public interface IXmlableOverride
    {
        void Serialise(XElement node, ISerializeManager manager);

        void Deserialise(XElement node, ISerializeManager manager, params object[] paramaters);
    }
}

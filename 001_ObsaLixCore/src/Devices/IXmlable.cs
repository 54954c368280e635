namespace ObsaLix.Core.Devices
{
    /// <summary>
    /// Marks a type whose declared properties the serializers write as XML attributes (see
    /// GetPropertyList). Its XML is written by the property list unless it also implements IXmlableOverride.
    /// </summary>
    public interface IXmlable
    {
    }
}

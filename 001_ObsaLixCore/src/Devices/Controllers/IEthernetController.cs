namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controls the device's Ethernet settings, which are pushed on their own.
    /// </summary>
    public interface IEthernetController : IController, IPushable, IPullable
    {
    }
}

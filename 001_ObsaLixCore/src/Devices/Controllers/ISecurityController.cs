namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controls the device's security settings, which are pushed with the other settings.
    /// </summary>
    public interface ISecurityController : IController, IPushable, IPullable
    {
    }
}

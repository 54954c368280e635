namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controls the windows, and also takes part in push and pull.
    /// </summary>
    public interface IWindowController : IController, IPushable, IPullable, IPushableConfiguration
    {
    }
}

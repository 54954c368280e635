namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controls the layouts, and also takes part in push and pull.
    /// </summary>
    public interface ILayoutController : IController, IPushable, IPullable, IPushableConfiguration
    {
    }
}

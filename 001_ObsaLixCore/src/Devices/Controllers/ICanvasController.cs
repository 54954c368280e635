namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Controls the canvases, and also takes part in push and pull.
    /// </summary>
    public interface ICanvasController : IController, IPushable, IPullable, IPushableConfiguration
    {
    }
}

namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Reads the fonts the device offers.
    /// </summary>
    public interface IFontController : IController, IPullable
    {
    }
}

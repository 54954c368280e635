namespace ObsaLix.Core.Devices.Controllers
{
    /// <summary>
    /// Marks a controller whose push is part of sending the whole configuration (CORIOmasterController.PushAsync).
    /// </summary>
    public interface IPushableConfiguration : IPushable
    {
    }
}

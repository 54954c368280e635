/*
 * Synchronous start, stop, pause, resume and disconnect calls for a monitoring channel.
 */
namespace ObsaLix.Core.Devices.Controllers
{
    public interface IMonitoringChannelController : IController
    {
        void Disconnected();
        void Pause();
        void Resume();
        void Start();
        void Stop();
    }
}

/*
 * Carries a power mode change as an MvvmCross messenger message, so that subscribers can read from
 * Mode whether the computer is suspending or resuming.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// The computer's power mode changes ApplicationService publishes.
    /// </summary>
    public enum PowerModes
    {
        Resume,
        Suspend
    }

    public class PowerModeChangedMesssage : MvxMessage
    {
        public PowerModeChangedMesssage(object sender, PowerModes mode) : base(sender)
        {
            Mode = mode;
        }

        public PowerModes Mode { get; private set; }
    }
}

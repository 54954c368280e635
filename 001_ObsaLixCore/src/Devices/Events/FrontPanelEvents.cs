using ObsaLix.Core.Model.FrontPanels;
using System.Collections.Generic;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important changes on front borad such as locking and
    /// unlocking.</para>
    /// </summary>
    public class FrontPanelEvents : EventBase
    {
        public const string CategoryID = "FRONTPANEL";

        public FrontPanelEvents() : base(CategoryID)
        {
        }

        /// <summary>
        /// The event's fields are unused; the lock state comes from the event name.
        /// </summary>
        public bool LOCKED(IList<string> data)
        {
            // Each step is null-conditional, so a missing configuration or panel makes this do
            // nothing.
            this.Device?.Configuration?.FrontPanel?.SetPropertyFromString(nameof(FrontPanel.Lock), Lock.On.ToString(), true);
            return true;
        }

        public bool UNLOCKED(IList<string> data)
        {
            this.Device?.Configuration?.FrontPanel?.SetPropertyFromString(nameof(FrontPanel.Lock), Lock.Off.ToString(), true);
            return true;
        }
    }
}

/*
 * Base for a front panel mapping mode. Create keeps the device configuration and reads its front
 * panel, which subclasses use to build their button editors. HasError, ApplyRules, Revert and Save
 * do nothing here unless a subclass overrides them.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Providers;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public abstract class MappingModeViewModelBase : BaseViewModel
    {
        public CORIOmaster Configuration { get; set; }

        public FrontPanel FrontPanel { get; set; }

        public virtual bool HasError => false;

        public virtual void Create(CORIOmaster configuration)
        {
            Configuration = configuration;
            // Read once here, so a FrontPanel put on the configuration later is not picked up.
            FrontPanel = configuration.FrontPanel;
        }

        /// <summary>
        /// Applies all the rules for this front panel mode
        /// </summary>
        public virtual void ApplyRules()
        {

        }

        public virtual void Revert()
        {

        }
        public virtual void Save()
        {

        }
    }
}

/*
 * A data-free messenger signal that a front-panel mapping selection changed, which prompts the
 * mapping rules to be checked again.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class FrontPanelMappingItemSelectionChanged : MvxMessage
    {
        public FrontPanelMappingItemSelectionChanged(object sender) : base(sender)
        {
            
        }
    }
}

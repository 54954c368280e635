/*
 * Base for the equipment list screens. CreateEquipment hands off to the subclass's
 * CreateNewEquipment. Close reports usage, runs the OnClose hook and then closes.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public abstract class BaseEquipmentListViewModel : BasePageViewModel
    {
        public abstract void CreateNewEquipment();

		[MvxCommand("CreateEquipment")]
        public void CreateEquipment()
        {
            CreateNewEquipment();
        }

		[MvxCommand("Close")]
        public void Close ()
        {
            UsageReporting.ReportUsage ("Equipment_CloseEquipmentList", "");

            // OnClose runs before Close(this), so subclasses clean up their collections while the
            // view model is still open.
            OnClose ();

            Close (this);
        }

        protected virtual void OnClose ()
        {
        }
    }
}

/*
 * Base for one equipment row. The AssignDevice, EditDevice and DeleteDevice commands each forward
 * to an abstract hook that the display or source subclass implements.
 */
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public abstract class BaseEquipmentViewModel : BaseViewModel
    {
        protected abstract void AssignDeviceCommand();

        [MvxCommand ("AssignDevice")]
        public void AssignDevice()
        {
            AssignDeviceCommand();
        }

        protected abstract void EditDeviceCommand();

		[MvxCommand ("EditDevice")]
        public void EditDevice()
        {
            EditDeviceCommand();
        }

        protected abstract void DeleteDeviceCommand();

		[MvxCommand ("DeleteDevice")]
        public void DeleteDevice()
        {
            DeleteDeviceCommand();
        }
    }
}

using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Equipment
{
    /// <summary>
    /// Shared Add and Close commands for the assign dialogs. Subclasses override Add and call
    /// base.Add last, so the dialog closes after their work is done.
    /// </summary>
    public abstract class AddEquipmentViewModel : BaseViewModel
    {
        [MvxCommand ("AddEquipment")]
        public void AddEquipment ()
        {
            Add ();
        }

        protected virtual void Add ()
        {
            // Tell the view we're done with this:
            Close (this);
        }

        [MvxCommand ("Close")]
        public void Close ()
        {
			// Tell the view we're done with this:
			Close (this);
        }
    }
}

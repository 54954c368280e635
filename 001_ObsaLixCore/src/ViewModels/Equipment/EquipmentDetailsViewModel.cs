/*
 * Base for the equipment edit screens. Save calls the virtual SaveEquipment, whose default only
 * closes, so subclasses store the item first and then call base to close.
 */
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Model;
using ObsaLix.Core.Resources;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Equipment
{
    public abstract class EquipmentDetailsViewModel : BaseViewModel
    {
        /// <summary>
        /// Copies the configured resolutions into a new list on every read.
        /// </summary>
        public List<Resolution> Resolutions => ConfigurationService.Configuration.Resources.Resolutions.ToList();

        [MvxCommand ("Close")]
        public void Close ()
        {
            Close(this);
        }

        [MvxCommand ("Save")]
        public void Save ()
        {
            SaveEquipment();
        }

        protected virtual void SaveEquipment()
        {
            Close();
        }
    }
}

/*
 * Plain pair of a name and an integer ID, built with the parameterless constructor and then set.
 */
namespace ObsaLix.Core.ViewModels.Settings
{
    public class WindowConfigurationItem
    {
        public string Name
        {
            get;
            set;
        }

        public int ID
        {
            get;
            set;
        }

        public WindowConfigurationItem()
        {

        }
    }
}

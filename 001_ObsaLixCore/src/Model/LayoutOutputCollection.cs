/*
 * Holds a layout's video outputs, setting each output's Layout on insert and resetting it to
 * Layout.NoLayout on removal. Create must set the owner before items arrive.
 */
namespace ObsaLix.Core.Model
{
	public class LayoutOutputCollection : VersionedObservableNotifiableCollection<VideoOutputConnector>
	{
        public Layout Layout { get; set; }
        public void Create(Layout layout, Devices.CORIOmaster configuration)
        {
            Layout = layout;
            Configuration = configuration;
        }
        protected override void OnInsertItem(int index, VideoOutputConnector item)
		{
            item.Layout = Layout;
		}

		protected override void OnRemoveItem(int index)
		{
            this[index].Layout = Core.Model.Layout.NoLayout;
		}
	}
}

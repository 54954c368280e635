/*
 * Presets a file content provider for the USB drive: its display name, the device path it lists
 * from, and a root folder item with no parent and an empty path.
 */
namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    using Core.Providers;
    using Model.Playlists.MediaBrowser;

    public class USBContentProvider : FileContentProvider
    {
        public USBContentProvider() : base()
        {
            this.Name = "USB Drive";
            this.ProviderPath = "USB";
            this.Root = ObjectCreator.Create<FolderItem>(new { parent = (FolderItem)null, name = "usb0", path = "" });
        }
    }
}

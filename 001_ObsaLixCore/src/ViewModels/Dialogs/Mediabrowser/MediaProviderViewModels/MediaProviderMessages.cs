/*
 * Defines MvvmCross messenger messages for media browser actions. Three carry one FileSystemItem
 * to delete, rename or copy to internal storage. The fourth carries a FileContentProvider whose
 * items replace everything on internal storage. Each message passes its sender to MvxMessage and
 * stores its payload in the constructor.
 */
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Devices.Playlists.ContentProviders;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    public class DeleteItemMessage : MvxMessage
    {
        /// <summary>
        /// The protected setter keeps the item read-only to subscribers while still letting derived
        /// messages reassign it.
        /// </summary>
        public FileSystemItem Item { get; protected set; }

        public DeleteItemMessage(object sender, FileSystemItem item) : base(sender)
        {
            Item = item;
        }
    }

    public class RenameItemMessage : MvxMessage
    {
        public FileSystemItem Item { get; protected set; }

        public RenameItemMessage(object sender, FileSystemItem item) : base(sender)
        {
            Item = item;
        }
    }

    public class CopyToInternalMessage : MvxMessage
    {
        public FileSystemItem Item { get; protected set; }

        public CopyToInternalMessage(object sender, FileSystemItem item) : base(sender)
        {
            Item = item;
        }
    }

    public class ReplaceAllItemsOnInternalMessage : MvxMessage
    {
        public FileContentProvider Provider { get; protected set; }

        public ReplaceAllItemsOnInternalMessage(object sender, FileContentProvider provider) : base(sender)
        {
            Provider = provider;
        }
    }
}

/*
 * Represents a folder in the media browser, plus the message used to open it. Navigate publishes
 * NavigateToFolderMessage carrying the folder. The clipboard commands report usage, then write a
 * CopyID or CutID marker line followed by the folder path. Delete, rename and copy-to-internal
 * report usage and publish messages with this view model and the folder.
 */
using ObsaLix.Core.Behaviors;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Core.ViewModels;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    /// <summary>
    /// Carries the folder to navigate to; sender is the view model that publishes it.
    /// </summary>
    public class NavigateToFolderMessage : MvxMessage
    {
        public NavigateToFolderMessage(object sender, FolderItem item) : base(sender)
        {
            Item = item;
        }

        public FolderItem Item { get; private set; }
    }

    public class FolderMediaBrowserItemViewModel : MediaBrowserItemViewModelBase<FolderItem>,
        IClipboardItemCopyable, IClipboardItemCutable
    {
        /// <summary>
        /// Unlike the other commands, navigation publishes without reporting usage.
        /// </summary>
        [MvxCommand]
        public void Navigate()
        {
            Messenger.Publish(new NavigateToFolderMessage(this, Item));
        }

        public bool CanCopyToClipboard { get; set; } = true;

        /// <summary>
        /// Copy and cut both produce just the folder path; the marker line added by the commands
        /// decides the operation.
        /// </summary>
        public string CopyToClipboardText()
        {
            return Item.Path;
        }

        public bool CanCutToClipboard { get; set; } = true;

        public string CutToClipboardText()
        {
            return Item.Path;
        }

        [MvxCommand]
        public void CopyItemToClipboard()
        {
            UsageReporting.ReportUsage("FolderMediaBrowserItemViewModel_CopyItemToClipboard", Item.Name + " " + Item.Path);
            ClipboardService.SetText(ClipboardService.CopyID + "\n" +
            CopyToClipboardText());
        }

        [MvxCommand]
        public void CutItemToClipboard()
        {
            UsageReporting.ReportUsage("FolderMediaBrowserItemViewModell_CutItemToClipboard", Item.Name + " " + Item.Path);
            ClipboardService.SetText(ClipboardService.CutID + "\n" +
            CutToClipboardText());
        }

        /// <summary>
        /// Deletion is not done here: the command publishes a DeleteItemMessage and leaves the work
        /// to subscribers.
        /// </summary>
        [MvxCommand]
        public void DeleteItem()
        {
            UsageReporting.ReportUsage("FolderMediaBrowserItemViewModel_DeleteItem", Item.Name + " " + Item.Path);
            Messenger.Publish(new DeleteItemMessage(this, Item));
        }

        [MvxCommand]
        public void RenameItem()
        {
            UsageReporting.ReportUsage("FolderMediaBrowserItemViewModel_RenameItem", Item.Name + " " + Item.Path);
            Messenger.Publish(new RenameItemMessage(this, Item));
        }

        [MvxCommand]
        public void CopyToInternal()
        {
            UsageReporting.ReportUsage("FolderMediaBrowserItemViewModel_CopyToInternal", Item.Name + " " + Item.Path);
            Messenger.Publish(new CopyToInternalMessage(this, Item));
        }
    }
}

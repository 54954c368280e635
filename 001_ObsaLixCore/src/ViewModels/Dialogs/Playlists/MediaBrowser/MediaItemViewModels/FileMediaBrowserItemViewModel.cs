/*
 * Base view model for file entries in the media browser, with clipboard copy and cut plus delete,
 * rename and copy-to-internal commands. Each command first reports usage tagged with the item's
 * name and path. The clipboard commands then write a marker line followed by subclass-supplied
 * text. The other commands only publish a message carrying this view model and the item.
 */
using ObsaLix.Core.Behaviors;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public abstract class FileMediaBrowserItemViewModel<T> : MediaBrowserItemViewModelBase<T>,
        IClipboardItemCopyable, IClipboardItemCutable where T : FileSystemItem
    {
        public bool CanCopyToClipboard { get; set; } = true;
        
        public abstract string CopyToClipboardText();

        /// <summary>
        /// Item must have been set through Create before this runs, since Item.Name is read for
        /// reporting.
        /// </summary>
        [MvxCommand]
        public void CopyItemToClipboard()
        {
            UsageReporting.ReportUsage("FileMediaBrowserItemViewModel_CopyItemToClipboard", Item.Name + " " + Item.Path);
            // The first line is the CopyID marker and CutItemToClipboard writes CutID instead, so
            // that line separates copy from cut.
            ClipboardService.SetText(ClipboardService.CopyID + "\n" +
            CopyToClipboardText());
        }

        public bool CanCutToClipboard { get; set; } = true;
        
        public abstract string CutToClipboardText();

        [MvxCommand]
        public void CutItemToClipboard()
        {
            UsageReporting.ReportUsage("FileMediaBrowserItemViewModel_CutItemToClipboard", Item.Name + " " + Item.Path);
            ClipboardService.SetText(ClipboardService.CutID + "\n" +
            CutToClipboardText());
        }

        [MvxCommand]
        public void DeleteItem()
        {
            UsageReporting.ReportUsage("FileMediaBrowserItemViewModel_DeleteItem", Item.Name + " " + Item.Path);
            Messenger.Publish(new DeleteItemMessage(this, Item));
        }

        [MvxCommand]
        public void RenameItem()
        {
            UsageReporting.ReportUsage("FileMediaBrowserItemViewModel_RenameItem", Item.Name + " " + Item.Path);
            Messenger.Publish(new RenameItemMessage(this, Item));
        }

        [MvxCommand]
        public void CopyToInternal()
        {
            UsageReporting.ReportUsage("FileMediaBrowserItemViewModel_CopyToInternal", Item.Name + " " + Item.Path);
            Messenger.Publish(new CopyToInternalMessage(this, Item));
        }
    }
}

/*
 * Presents the internal drive of a Media4KInputCard module as a media-browser pane and runs file
 * operations on it: copy, move, delete, rename, new folder, delete all and replace all. Most
 * operations follow the same path: confirm with the user, open a progress dialog, stop playback on
 * each Media4KInputConnector of the card and wait for it to go idle, call the device context once
 * per item, then refresh the listing and pull the card's internal storage settings. Listing state
 * lives in an InternalStorageMediaContext, and any property change on it re-raises every property
 * here. Create must run before navigation because it builds that context; the copy-to-internal and
 * replace-all messages are handled for the object's whole lifetime, while navigation, delete,
 * rename and clipboard messages are handled only between OnNavigatingTo and OnNavigatingFrom.
 * Clipboard text holds a command line followed by one path per line.
 */
using System;
using System.Collections.Async;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Behaviors;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Devices.Playlists.ContentProviders;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Model.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.Stores.IO;

namespace ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels
{
    /// <summary>
    /// Serves the clipboard interfaces through the CutToClipboard and PasteFromClipboard commands
    /// and their CanExecute properties, which the MvvmCross command attributes bind by name.
    /// </summary>
    public class InternalStorageMediaProviderViewModel : MediaProviderViewModelBase<InternalContentProvider>, IClipboardCutable,
        IClipboardPastable
    {
        /// <summary>
        /// Replacing the collection through the setter raises Items; changes made inside the
        /// collection notify through ObservableCollection itself. IsRootEmpty reads its Count.
        /// </summary>
        private ObservableCollection<IMediaBrowserItemViewModel> _items = new ObservableCollection<IMediaBrowserItemViewModel>();
        /// <summary>
        /// Listing pause source supplied by Create. The PauseAsyncTask scopes around copy, rename,
        /// delete-all and replace-all hold it paused for the length of their using block.
        /// </summary>
        public PauseTokenSource ListDirectoryPauser { get; set; }

        /// <summary>
        /// Null stands for the provider root, because the getter falls back to Provider.Root.
        /// </summary>
        private FolderItem _currentFolderItem;
        private IMediaBrowserItemViewModel _selectedItem;

        public long Free
        {
            get
            {
                // Yields 0 when Provider is null or the card is not a Media4KInputCard, and
                // HasStorage depends on that.
                return (Provider?.Channel.Card as Media4KInputCard)?.Storage.Internal.Free ?? 0;
            }
        }

        public long TotalSize
        {
            get
            {
                return (Provider?.Channel.Card as Media4KInputCard)?.Storage.Internal.Size ?? 0;
            }
        }

        public bool HasStorage
        {
            // False when no card storage is reported, including the not-a-Media4KInputCard case
            // where TotalSize falls back to 0.
            get { return TotalSize != 0; }
        }

        public string ProviderName
        {
            get { return Provider?.Name; }
        }

        public string Path
        {
            get { return CurrentFolderItem.Path; }
            set { }
        }

        public FolderItem CurrentFolderItem
        {
            // Reads Provider.Root whenever the field is null, so Provider must already be set by
            // Create or this throws NullReferenceException.
            get { return _currentFolderItem ?? Provider.Root; }
            set
            {
                _currentFolderItem = value;
                // Path, IsRoot and IsRootEmpty are all derived from the current folder, so each
                // one is raised along with it.
                RaisePropertyChanged(nameof(CurrentFolderItem));
                RaisePropertyChanged(nameof(Path));
                RaisePropertyChanged(nameof(IsRoot));
                RaisePropertyChanged(nameof(IsRootEmpty));
            }
        }

        /// <summary>
        /// Compares paths, not instances, so a separate FolderItem object for the root path still
        /// counts as the root.
        /// </summary>
        public bool IsRoot => CurrentFolderItem.Path == Provider.Root.Path;

        /// <summary>
        /// True only after loading has finished, at the root, with no items. This tells an empty
        /// drive apart from one that is still loading.
        /// </summary>
        public bool IsRootEmpty => Context.InternalMediaState == InternalStorageMediaState.Loaded && IsRoot && Items.Count == 0;

        public bool IsLoading => Context.InternalMediaState == InternalStorageMediaState.Loading;

        /// <summary>
        /// Filled in the constructor with the image and video item view-model types only.
        /// </summary>
        public List<Type> DragSupportedItemTypes { get; } = new List<Type>();

        public ObservableCollection<IMediaBrowserItemViewModel> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                RaisePropertyChanged(nameof(Items));
            }
        }

        public IMediaBrowserItemViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
                // The cut and delete commands can run only with a selection, so their CanExecute
                // values are raised whenever the selection changes.
                RaisePropertyChanged(nameof(CanExecuteCutToClipboard));
                RaisePropertyChanged(nameof(CanExecuteDeleteItems));
            }
        }

        private bool _isDragStarted;
        public bool IsDragStarted
        {
            get { return _isDragStarted; }
            set
            {
                // The message is published only on a real change, so setting the same value again
                // does not notify other listeners. PropertyChanged is raised either way.
                if (_isDragStarted != value)
                {
                    Messenger.Publish(new DragStartedChangedMessage(this, value));
                }

                _isDragStarted = value;
                RaisePropertyChanged(nameof(IsDragStarted));
            }
        }

        public MediaBrowserItemViewModelFactory Factory { get; } = new MediaBrowserItemViewModelFactory();

        public InternalStorageMediaContext Context { get; set; }

        public InternalStorageMediaProviderViewModel()
        {
            DragSupportedItemTypes.Add(typeof(ImageMediaBrowserItemViewModel));
            DragSupportedItemTypes.Add(typeof(VideoMediaBrowserItemViewModel));
        }

        public void Create(InternalContentProvider provider, PauseTokenSource listDirectoryPauser)
        {
            // The base is created first so that Provider, and therefore ProviderName, is available
            // when the context is built.
            base.Create(provider);

            ListDirectoryPauser = listDirectoryPauser;

            // The context's constructor arguments are passed as an anonymous object holding this
            // view model and the provider name.
            Context = ObjectCreator.Create<InternalStorageMediaContext>(new { viewModel = this, providerName = ProviderName });
            Context.PropertyChanged += Context_PropertyChanged;

            // These two subscriptions last until dispose, so copy-to-internal and replace-all
            // requests are handled even while this pane is not shown.
            _requestCopyToInternalMessageToken = Messenger.Subscribe<CopyToInternalMessage>(CopyToInternalRequested);
            _replaceAllItemsOnInternalMessageToken = Messenger.Subscribe<ReplaceAllItemsOnInternalMessage>(ReplaceAllItemsOnInternalRequested);
        }

        void Context_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any context change, such as InternalMediaState, re-raises everything. IsLoading and
            // IsRootEmpty have no notification of their own, so this is how they get recomputed.
            this.RaiseAllPropertiesChanged();
        }

        protected override void OnDisposeManaged()
        {
            // Context is built in Create, so disposing an instance that never ran Create throws
            // NullReferenceException here.
            Context.PropertyChanged -= Context_PropertyChanged;

            Messenger.Unsubscribe<CopyToInternalMessage>(_requestCopyToInternalMessageToken);
            Messenger.Unsubscribe<ReplaceAllItemsOnInternalMessage>(_replaceAllItemsOnInternalMessageToken);

            base.OnDisposeManaged();
        }

        /// <summary>
        /// The first two tokens live from Create to dispose; the other four live from
        /// OnNavigatingTo to OnNavigatingFrom.
        /// </summary>
        private MvxSubscriptionToken _requestCopyToInternalMessageToken;
        private MvxSubscriptionToken _replaceAllItemsOnInternalMessageToken;
        private MvxSubscriptionToken _navigateToFolderMessageToken;
        private MvxSubscriptionToken _clipboardSetmMessageToken;
        private MvxSubscriptionToken _requestDeleteItemMessageToken;
        private MvxSubscriptionToken _requestRenameItemMessageToken;

        public override void OnNavigatingTo()
        {
            _clipboardSetmMessageToken = Messenger.Subscribe<ClipboardSetMessage>(ClipboardSet);
            // Name the token to separate it from other providers
            _navigateToFolderMessageToken = Messenger.Subscribe<NavigateToFolderMessage>(NavigateToFolderRequested, MvxReference.Weak, "InternalMPVM_NavigateToFolderMessage");
            _requestDeleteItemMessageToken = Messenger.Subscribe<DeleteItemMessage>(DeleteItemRequested);
            _requestRenameItemMessageToken = Messenger.Subscribe<RenameItemMessage>(RenameItemRequested);

            // The listing loads only when it is not already Loaded, so coming back to the pane
            // keeps the existing listing. The returned task is not awaited, so navigation goes on
            // while loading runs.
            if (Context.InternalMediaState != InternalStorageMediaState.Loaded)
            {
                Context.LoadItemsAsync(CurrentFolderItem);
            }

            base.OnNavigatingTo();
        }

        public override void OnNavigatingFrom()
        {
            // Unsubscribing before the cancel means no new navigation or delete request arrives
            // while pending loading is being cancelled.
            Messenger.Unsubscribe<ClipboardSetMessage>(_clipboardSetmMessageToken);
            Messenger.Unsubscribe<NavigateToFolderMessage>(_navigateToFolderMessageToken);
            Messenger.Unsubscribe<DeleteItemMessage>(_requestDeleteItemMessageToken);
            Messenger.Unsubscribe<RenameItemMessage>(_requestRenameItemMessageToken);

            Context.CancelAsync();

            base.OnNavigatingFrom();
        }

        private void NavigateToFolderRequested(NavigateToFolderMessage obj)
        {
            // A path-prefix test keeps this pane from acting on another provider's folders. With
            // root "/int", "/int/clips" is loaded and "/usb/clips" is ignored.
            if (obj.Item.Path.StartsWith(Provider.Root.Path))
            {
                Context.LoadItemsAsync(obj.Item).Forget();
            }
        }

        private void NavigateToFolder(FolderItem folder)
        {
            // Only publish navigation requests if something else is listening to them
            if (Messenger.HasSubscriptionsForTag<NavigateToFolderMessage>("InternalMPVM_NavigateToFolderMessage"))
            {
                Messenger.Publish(new NavigateToFolderMessage(this, folder));
            }
            else
            {
                // Not shown: the folder is listed when the drive is shown again.
                CurrentFolderItem = folder;
                Context.ResetAsync();
            }
        }

        public void RefreshItems()
        {
            // Refreshing means navigating to the same folder. A shown pane reloads it through the
            // message path, and a hidden pane resets its context.
            NavigateToFolder(CurrentFolderItem);
        }

        [MvxCommand("NavigateUp")]
        public void NavigateUp()
        {
            // When the current folder has no Parent, the fallback is the root, so NavigateUp at
            // the top simply reloads the root.
            var parent = CurrentFolderItem?.Parent ?? Provider.Root;
            NavigateToFolder(parent);
        }

        [MvxCommand("CutToClipboard", "CanExecuteCutToClipboard")]
        public void CutToClipboard()
        {
            // Writes CutID on the first line and the item's copy text after it. SelectedItem must
            // implement IClipboardItemCopyable; otherwise the cast yields null and the call
            // throws.
            ClipboardService.SetText(ClipboardService.CutID + "\n" + (SelectedItem as IClipboardItemCopyable).CopyToClipboardText());
        }

        public bool CanExecuteCutToClipboard => SelectedItem != null;

        [MvxCommand("PasteFromClipboard", "CanExecutePasteToClipboard")]
        public async Task PasteFromClipboardAsync()
        {
            var text = ClipboardService.GetText();
            // Example: text "<CopyID>\n/usb/a.mp4\n/usb/b.mp4" splits into the command line and
            // two file paths. A first line that matches neither ID does nothing.
            var lines = text.Split('\n');
            var files = lines.Skip(1);
            var command = lines[0]?.ToUpper();

            if (command == ClipboardService.CopyID)
            {
                // Pasted items always land in the folder that is open now.
                await CopyItemsAsync(files, Path);
            }
            else if (command == ClipboardService.CutID)
            {
                await MoveItemsAsync(files, Path);
            }
        }

        public bool CanExecutePasteToClipboard
        {
            get
            {
                var text = ClipboardService.GetText();
                // Uses a prefix test on the raw clipboard text rather than splitting it, so it is
                // cheap enough to run on each re-evaluation.
                return text.StartsWith(ClipboardService.CopyID) || text.StartsWith(ClipboardService.CutID);
            }
        }

        private void ClipboardSet(ClipboardSetMessage obj)
        {
            // Re-evaluates whether paste is possible whenever the clipboard changes, but only
            // while the pane is shown.
            RaisePropertyChanged(nameof(CanExecutePasteToClipboard));
        }

        private async Task CopyItemsAsync(IEnumerable<string> files, string destinationPath)
        {
            var operation = "Copy";

            // Only StorageOperationFailedException and TimeoutException are caught. Any other
            // exception leaves the method before the refresh and settings pull.
            try
            {
                // Asks for confirmation only while the card is playing. Answering Negative returns
                // before any progress dialog, copy or refresh.
                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    var result =
                    await InteractionService.ShowMessageDialogAsync(operation,
                        $"Playback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.", MessageDialogOptions.DestructiveAffirmativeAndNegative,
                        new DialogSettings { AffirmativeButtonText = "Stop playback and copy item" });

                    if (result == MessageDialogButtons.Negative) return;
                }

                var progress = ObjectCreator.CreateAndStart<FileOperationProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    // Files are copied one at a time, and the progress source and destination are
                    // reset for each file.
                    foreach (var file in files)
                    {
                        progress.Message = "Copying";
                        progress.From = file;
                        progress.To = destinationPath;
                        progress.Status = "";

                        // The destination is destinationPath, then "/", then the name from
                        // IFileStore. For example, "/int/clips" and "a.mp4" give
                        // "/int/clips/a.mp4".
                        var fileName = Mvx.Resolve<IFileStore>().FileName(file, true);

                        using (var pauser = new PauseAsyncTask(ListDirectoryPauser))
                        {
                            // Copy the file to the destination while pausing browser directory updates
                            await DeviceManagerService.DeviceContext.AvipCopyItem(Provider.Channel.Card as Media4KInputCard, "USB", file, $"{destinationPath}/{fileName}");
                        }
                    }
                }
                finally
                {
                    // The finally block closes the progress dialog even on failure, before the
                    // catch shows its error message.
                    progress.Dispose();
                }
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                // The error dialog is not awaited, so the refresh and settings pull run while it
                // is still open.
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            // Runs after success and after a caught failure, but not after a Negative answer or an
            // uncaught exception.
            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        private async Task MoveItemsAsync(IEnumerable<string> files, string destinationPath)
        {
            var operation = "Move";

            try
            {
                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    var result =
                    await InteractionService.ShowMessageDialogAsync(operation,
                        $"Playback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.", MessageDialogOptions.DestructiveAffirmativeAndNegative,
                        new DialogSettings { AffirmativeButtonText = "Stop playback and move item" });

                    if (result == MessageDialogButtons.Negative) return;
                }

                var progress = ObjectCreator.CreateAndStart<FileOperationProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    foreach (var file in files)
                    {
                        progress.Message = "Moving";
                        progress.From = file;
                        progress.To = destinationPath;
                        progress.Status = "";

                        // Pending listing work on the context is cancelled before each move, so
                        // listing does not run alongside it.
                        await Context.CancelAsync();

                        var fileName = Mvx.Resolve<IFileStore>().FileName(file, true);
                        await DeviceManagerService.DeviceContext.AvipMoveItem(Provider.Channel.Card as Media4KInputCard, Provider.ProviderPath, file, $"{destinationPath}/{fileName}");

                        // The clipboard is cleared after each moved file, so the cut text is not
                        // left behind for another paste of files that have already moved.
                        ClipboardService.SetText("");
                    }
                }
                finally
                {
                    progress.Dispose();
                }
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            RefreshItems();
        }

        [MvxCommand("DeleteItems", "CanExecuteDeleteItems")]
        public void DeleteItems()
        {
            // Does not delete directly. It publishes a message that DeleteItemRequested of the
            // provider owning the path handles, and that handler then asks for confirmation.
            Messenger.Publish(new DeleteItemMessage(this, SelectedItem.Item as FileSystemItem));
        }

        public bool CanExecuteDeleteItems => SelectedItem != null;

        private async Task DeleteItemsAsync(IEnumerable<FileSystemItem> items)
        {
            var operation = "Delete";

            try
            {
                // Delete always asks for confirmation. While the card is playing, the playback
                // warning is appended and the button text changes.
                var dialogMessage = "Selected items on the internal drive will be deleted.";
                var affirmativeButtonText = "Delete items";
                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    dialogMessage += $"\n\nPlayback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.";
                    affirmativeButtonText = "Stop playback and delete items";
                }

                var result =
                    await InteractionService.ShowMessageDialogAsync(operation, dialogMessage, MessageDialogOptions.DestructiveAffirmativeAndNegative,
                        new DialogSettings { AffirmativeButtonText = affirmativeButtonText });

                // A Negative answer returns before playback is touched, so nothing is refreshed.
                if (result == MessageDialogButtons.Negative) return;


                var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    // Listing is cancelled after playback has stopped and before the first delete.
                    await Context.CancelAsync();

                    foreach (var item in items)
                    {
                        progress.Message = $"Deleting items from the internal drive on module {this.Provider.Channel.Card.Slot.Number}.";
                        progress.Status = "Please wait...";
                        await DeviceManagerService.DeviceContext.AvipDeleteItem(Provider.Channel.Card as Media4KInputCard, Provider.ProviderPath, item.Path);
                    }
                }
                finally
                {
                    progress.Dispose();
                }

            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        private void DeleteItemRequested(DeleteItemMessage obj)
        {
            if (obj.Item.Path.StartsWith(Provider.Root.Path))
            {
                // The single item is wrapped in an array and the task runs without being awaited,
                // because message handlers return void.
                DeleteItemsAsync(new[] { obj.Item }).Forget();
            }
        }

        [MvxCommand("NewFolder")]
        public async Task NewFolderAsync()
        {
            var operation = "New folder";

            var dialog = ObjectCreator.Create<FileSystenItemDialogViewModel>();
            dialog.Title = "New folder";
            dialog.Message = "What should the folder be named?";
            dialog.Text = "New Folder";

            var result = await InteractionService.ShowDialogAsync(dialog)
            ;
            // Cancelling returns before any device call, so there is no progress dialog and no
            // refresh.
            if (result == FileSystenItemDialogButtons.Cancel) return;

            var name = dialog.Text;
            // The new folder goes into the open folder, as Paste does.
            var path = $"{Path}/{name}";

            try
            {
                var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    progress.Message = $"Creating new folder on the internal drive on module {this.Provider.Channel.Card.Slot.Number}.";
                    progress.Status = "Please wait...";
                    // Creates the folder at the path built above. For example, Path "/int" and the
                    // name "New Folder" give "/int/New Folder".
                    await DeviceManagerService.DeviceContext.AvipCreateFolder(Provider.Channel.Card as Media4KInputCard, Provider.ProviderPath, path);
                }
                finally
                {
                    progress.Dispose();
                }
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                // The error dialog is awaited here, unlike in copy and delete, so the refresh
                // waits until it is dismissed.
                await InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" });
            }

            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        [MvxCommand("RenameItem")]
        public async Task RenameItemAsync(FileSystemItem item)
        {
            var operation = "Rename";

            var target = item;
            // The path is split for the dialog. For example, "/int/clips/a.mp4" gives the name "a"
            // and the extension "mp4".
            var name = FileStore.FileName(target.Path);
            var ext = FileStore.FileExtension(target.Path);

            var dialog = ObjectCreator.Create<FileSystenItemDialogViewModel>();
            dialog.Title = "Rename";
            dialog.Message = "What should the item be named?";
            dialog.Text = name;
            dialog.Extension = ext;

            var result = await InteractionService.ShowDialogAsync(dialog);

            if (result == FileSystenItemDialogButtons.Cancel) return;

            // Rebuilds the name from the dialog. Text "b" with Extension "mp4" gives "b.mp4", and
            // an empty extension gives "b" with no dot.
            var newName = $"{dialog.Text}{(string.IsNullOrEmpty(dialog.Extension) ? string.Empty : $".{dialog.Extension}")}";
            var path = target.Path;
            // Keeps the original folder, so "/int/clips/a.mp4" becomes "/int/clips/b.mp4";
            // renaming never moves an item to another folder.
            var newPath = $"{FileStore.CurrentDirectory(path)}/{newName}";
            {
                try
                {
                    var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>();
                    try
                    {
                        progress.Title = operation;
                        InteractionService.ShowProgressDialog(progress);

                        // Stop all playback on this module
                        await StopAllPlaybackOnModule(progress);

                        // Listing stays paused while the rename runs on the device.
                        using (var pauser = new PauseAsyncTask(ListDirectoryPauser))
                        {
                            await DeviceManagerService.DeviceContext.AvipRenameItem(Provider.Channel.Card as Media4KInputCard, this.Provider.ProviderPath, path, newPath);
                        }
                    }
                    finally
                    {
                        progress.Dispose();
                    }
                }
                catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
                {
                    await InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" });
                }
            }

            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        private void RenameItemRequested(RenameItemMessage obj)
        {
            if (obj.Item.Path.StartsWith(Provider.Root.Path))
            {
                RenameItemAsync(obj.Item).Forget();
            }
        }

        private async Task CopyItemsToInternalAsync(IEnumerable<FileSystemItem> items)
        {
            var operation = "Copy to internal drive";

            // The destination is captured once at the start, so navigating away during the copy
            // does not change where the remaining items go.
            var destinationPath = Path;

            try
            {
                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    var result =
                        await InteractionService.ShowMessageDialogAsync(operation,
                            $"Playback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.", MessageDialogOptions.DestructiveAffirmativeAndNegative,
                            new DialogSettings { AffirmativeButtonText = "Stop playback and copy item" });

                    if (result == MessageDialogButtons.Negative) return;
                }

                var progress = ObjectCreator.CreateAndStart<FileOperationProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    foreach (var item in items)
                    {
                        progress.Message = "Copying";
                        progress.From = item.Path;
                        progress.To = destinationPath;
                        progress.Status = "";

                        var fileName = Mvx.Resolve<IFileStore>().FileName(item.Path, true);

                        using (var pauser = new PauseAsyncTask(ListDirectoryPauser))
                        {
                            // Copy the file to the destination while pausing browser directory updates
                            await DeviceManagerService.DeviceContext.AvipCopyItem(Provider.Channel.Card as Media4KInputCard, "USB", item.Path, $"{destinationPath}/{fileName}");
                        }
                    }
                }
                finally
                {
                    progress.Dispose();
                }
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            // Ends with a settings pull and a context reset instead of RefreshItems, and the reset
            // is the last step.
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
            await Context.ResetAsync();
        }

        private void CopyToInternalRequested(CopyToInternalMessage obj)
        {
            // The subscription is made in Create, so this runs even while the pane is hidden.
            CopyItemsToInternalAsync(new[] { obj.Item }).Forget();
        }

        [MvxCommand("DeleteAllItems")]
        public async Task DeleteAllItemsAsync()
        {
            var operation = "Delete all items";
            // The same text is used for the progress message and for the final Done dialog.
            var progressMessage = $"Deleting all items from the internal drive on module {this.Provider.Channel.Card.Slot.Number}.";

            try
            {
                var dialog = ObjectCreator.CreateAndStart<DeleteAllItemsDialogViewModel>();
                dialog.Title = operation;
                dialog.Message = "<Bold>ALL</Bold> items on the internal drive will be deleted.";
                dialog.ModuleMessage = $"Module {this.Provider.Channel.Card.Slot.Number}";
                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    dialog.Settings.AffirmativeButtonText = "Stop playback and delete all items";
                    dialog.ConditionMessage = $"Playback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.";
                }
                else
                {
                    dialog.Settings.AffirmativeButtonText = "Delete all items";
                }

                var result =
                await InteractionService.ShowDialogAsync<DeleteAllItemsDialogButtons>(dialog);

                // Cancelling returns before playback is stopped or anything is deleted.
                if (result == DeleteAllItemsDialogButtons.Cancel) return;

                var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;
                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    // Listing is cancelled first, then removal runs with listing paused.
                    await Context.CancelAsync();
                    
                    progress.Message = progressMessage;
                    progress.Status = "Please wait...";
                    using (var pauser = new PauseAsyncTask(ListDirectoryPauser))
                    {
                        await RemoveAllItemsAsync();
                    }
                }
                finally
                {
                    progress.Dispose();
                }

                // The Done dialog appears only when no exception was thrown, and it is not
                // awaited.
                InteractionService.ShowMessageDialogAsync(operation, $"{progressMessage}\n\n\n<Bold>Done</Bold>", MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            // The open folder may have been deleted, so the view moves to the root. RefreshItems
            // then navigates to the current folder again.
            NavigateToFolder(Provider.Root);
            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        public async Task ReplaceAllItemsFromAsync(FileContentProvider sourceProvider)
        {
            var operation = "Replace all items on the internal drive";
            // The source provider's ProviderPath appears in the messages and is passed as the copy
            // source location.
            var progressMessage = $"Transferring items from {sourceProvider.ProviderPath} to the internal drive.";

            try
            {
                var dialog = ObjectCreator.CreateAndStart<ReplaceAllItemsDialogViewModel>();
                dialog.Title = operation;
                dialog.Message = $"You are replacing <Bold>all</Bold> the media items on the internal drive with items from the {sourceProvider.ProviderPath} drive.\u00A0 Large files can take several minutes.";
                dialog.ModuleMessage = $"Module {Provider.Channel.Card.Slot.Number}";

                if ((Provider.Channel.Card as Media4KInputCard).IsPlaying)
                {
                    dialog.Settings.AffirmativeButtonText = "Stop playback and replace all items";
                    dialog.ConditionMessage = $"Playback will be stopped on both channels for module {Provider.Channel.Card.Slot.Number}.";
                }
                else
                {
                    dialog.Settings.AffirmativeButtonText = "Replace all items";
                }

                var result =
                await InteractionService.ShowDialogAsync<ReplaceAllItemsDialogButtons>(dialog);

                if (result == ReplaceAllItemsDialogButtons.Cancel) return;

                var progress = ObjectCreator.CreateAndStart<ProgressDialogViewModel>();
                try
                {
                    progress.Title = operation;

                    InteractionService.ShowProgressDialog(progress);

                    // Stop all playback on this module
                    await StopAllPlaybackOnModule(progress);

                    await Context.CancelAsync();
                    
                    progress.Message = progressMessage;

                    // Clearing and copying share one pause scope, so listing stays paused between
                    // them.
                    using (var pauser = new PauseAsyncTask(ListDirectoryPauser))
                    {
                        // Clearing comes first. If removal throws, the copy step is never reached
                        // and the drive may be left partly cleared.
                        progress.Status = "Clearing internal drive...";
                        await RemoveAllItemsAsync();

                        progress.Status = "Copying items...";
                        await CopyAllItemsFromAsync(sourceProvider);
                    }
                }
                finally
                {
                    progress.Dispose();
                }

                InteractionService.ShowMessageDialogAsync(operation, $"{progressMessage}\n\n\n<Bold>Done</Bold>", MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }
            catch (Exception ex) when (ex is StorageOperationFailedException || ex is TimeoutException)
            {
                InteractionService.ShowMessageDialogAsync(operation, ex.Message, MessageDialogOptions.Affirmative, new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }

            NavigateToFolder(Provider.Root);
            RefreshItems();
            await DeviceManagerService.DeviceContext.PullAvipCardInternalStorageSettingsAsync(Provider.Channel.Card as Media4KInputCard);
        }

        private async Task CopyAllItemsFromAsync(FileContentProvider sourceProvider)
        {
            // Lists the source root through this provider's LoadItems for all item types, and
            // ToListAsync finishes the listing before any copy. A new PauseTokenSource keeps this
            // listing separate from ListDirectoryPauser, which the caller holds paused.
            foreach (var item in (await Provider.LoadItems<FileSystemItem>(sourceProvider.Root, ItemTypes.AllItems, 10, CancellationToken.None, new PauseTokenSource().Token).ToListAsync()))
            {
                var fileName = Mvx.Resolve<IFileStore>().FileName(item.Path, true);
                // Each listed item goes directly under the internal root with its own file name.
                // For example, "/usb/x/a.mp4" becomes Root.Path + "/a.mp4".
                await DeviceManagerService.DeviceContext.AvipCopyItem(Provider.Channel.Card as Media4KInputCard, sourceProvider.ProviderPath, item.Path, $"{Provider.Root.Path}/{fileName}");
            }
        }

        private void ReplaceAllItemsOnInternalRequested(ReplaceAllItemsOnInternalMessage obj)
        {
            ReplaceAllItemsFromAsync(obj.Provider).Forget();
        }

        private async Task RemoveAllItemsAsync()
        {
            // The whole root listing is built before the first delete, so deletions do not change
            // a sequence that is still being enumerated. It uses its own unshared pause source, as
            // the copy does.
            foreach (var item in (await Provider.LoadItems<FileSystemItem>(Provider.Root, ItemTypes.AllItems, 10, CancellationToken.None, new PauseTokenSource().Token).ToListAsync()))
            {
                await DeviceManagerService.DeviceContext.AvipDeleteItem(Provider.Channel.Card as Media4KInputCard, Provider.ProviderPath, item.Path);
            }
        }

        private async Task StopAllPlaybackOnModule(ProgressDialogViewModel progress)
        {
            // Goes through each connector of the card; connectors that are not
            // Media4KInputConnector are skipped.
            foreach (var connector in Provider.Channel.Card.GetConnectors())
            {
                var channel = connector as Media4KInputConnector;
                if (channel == null) continue;

                progress.Message = $"Stopping playback on {channel.FullName}.";
                progress.Status = "Please wait...";

                // A channel whose queue status is Unknown gets no stop command and no wait, but
                // the progress text has already been updated for it.
                if (channel.ActiveQueue.Status == Model.Playlists.PlayerStatus.Unknown) continue;

                // The waiter is set up before the stop is sent and matches status updates whose
                // Channel is this connector and whose Status is "Idle".
                using (var timer = new WaitForEvent<MediaPlayerStatusUpdateMessage>(Messenger, e => e.Channel == channel && e.Status == "Idle"))
                {
                    await DeviceManagerService.DeviceContext.ActiveQueueStopAsync(channel);
                    // The wait is bounded by ShortOperationTimeout, with a message naming the
                    // channel. Callers catch TimeoutException and show it in their error dialog.
                    await timer.WaitAsync().TimeoutAsync(DeviceManagerService.DeviceContext.Device.Controllers.Get<IMediaStorageController>().ShortOperationTimeout, CancellationToken.None, $"Timed out waiting for {channel.FullName} player to stop.");
                }
            }
        }

        /// <summary>
        /// Base name, extension (without the dot) and folder of a '/'-separated path on the module's drive.
        /// </summary>
        private static class FileStore
        {
            /// <summary>
            /// Example: "/int/clips/a.mp4" gives "a".
            /// </summary>
            public static string FileName(string path) => System.IO.Path.GetFileNameWithoutExtension(path);
            /// <summary>
            /// Example: "/int/clips/a.mp4" gives "mp4"; a path with no extension gives an empty
            /// string.
            /// </summary>
            public static string FileExtension(string path) => System.IO.Path.GetExtension(path).TrimStart('.');
            /// <summary>
            /// Example: "/int/clips/a.mp4" gives "/int/clips". A path with no '/' makes LastIndexOf
            /// return -1, and Substring then throws ArgumentOutOfRangeException.
            /// </summary>
            public static string CurrentDirectory(string path) => path.Substring(0, path.LastIndexOf('/'));
        }
    }
}

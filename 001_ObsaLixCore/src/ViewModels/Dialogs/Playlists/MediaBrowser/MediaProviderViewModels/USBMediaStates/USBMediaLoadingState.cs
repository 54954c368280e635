/*
 * Loads one folder into the USB view model when the context enters this state. It streams folders
 * and then files from the provider into Items, and switches to the loaded state once both finish.
 * The CancellationTokenSource is cancelled by a new load, by cancel or on exit. Cancellation is
 * only traced, while other errors send the context back to idle and are rethrown.
 */
using System;
using System.Collections.Async;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    public class USBMediaLoadingState : USBMediaStateBase
    {
        public override USBMediaState USBMediaState { get; } = USBMediaState.Loading;


        private FolderItem _folder;
        private CancellationTokenSource _cts;


        public USBMediaLoadingState(USBMediaStateBase state, FolderItem folder) : base(state.USBMediaContext)
        {
            _folder = folder;
            _cts = new CancellationTokenSource();
        }


        protected override async Task OnEnterAsync()
        {
            try
            {
                _cts.Token.ThrowIfCancellationRequested();
                var vm = USBMediaContext.ViewModel;
                // Selection and list are reset and the current folder set before listing, so
                // entries from the previous folder are gone.
                vm.SelectedItem = null;
                vm.Items.Clear();
                vm.CurrentFolderItem = _folder;

                try
                {
                    Mvx.TaggedTrace("usb", GetType().Name + ".LoadItemsAsync Loading Items for " + _folder.Path);
                    // Each folder and then each file is wrapped by the factory and has its cut,
                    // delete and rename actions hidden before it is added, so folders come ahead
                    // of files.
                    await
                        vm.Provider.GetFoldersAsync(_folder, _cts.Token,
                            USBMediaContext.ViewModel.ListDirectoryPauser.Token)
                            .ForEachAsync(item =>
                            {
                                var newItem = vm.Factory.Create(item);
                                newItem.ShowCutItemToClipboard = false;
                                newItem.ShowDeleteItem = false;
                                newItem.ShowRenameItem = false;
                                vm.Items.Add(newItem);
                            }, _cts.Token);

                    // Checked between and after the listings, so a cancel that arrives partway
                    // through stops before the loaded state is set.
                    _cts.Token.ThrowIfCancellationRequested();

                    await
                        vm.Provider.GetFilesAsync(_folder, _cts.Token,
                            USBMediaContext.ViewModel.ListDirectoryPauser.Token)
                            .ForEachAsync(item =>
                            {
                                var newItem = vm.Factory.Create(item);
                                newItem.ShowCutItemToClipboard = false;
                                newItem.ShowDeleteItem = false;
                                newItem.ShowRenameItem = false;
                                vm.Items.Add(newItem);
                            }, _cts.Token);
                    _cts.Token.ThrowIfCancellationRequested();
                    USBMediaContext.ChangeState(new USBMediaLoadedState(this), "OnEnterAsync");
                }
                catch (OperationCanceledException oce)
                {
                    Mvx.TaggedTrace("usb", GetType().Name + ".LoadItemsAsync canceled for " + _folder.Path, oce);
                }
                finally
                {
                    // The source is cleared here, so later cancels through the null-conditional
                    // operator do nothing.
                    _cts = null;
                }
            }
            catch (Exception)
            {
                USBMediaContext.ChangeState(new USBMediaIdleState(this), "OnEnterAsync");
                throw;
            }
        }

        public override Task LoadItemsAsync(FolderItem folder)
        {
            // Stops the current listing before the base starts a loading state for the new folder.
            _cts?.Cancel(true);
            return base.LoadItemsAsync(folder);
        }

        protected override async Task OnExitAsync()
        {

            _cts?.Cancel(true);

    }

        public override Task CancelAsync()
        {
            // After the token is cancelled, the base moves the context to idle.
            _cts?.Cancel(true);
            return base.CancelAsync();
        }
    }
}

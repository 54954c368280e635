/*
 * Loads one folder into the internal-storage view model when the context enters this state. It
 * clears the list, streams folders and then files from the provider into it, and moves to the
 * loaded state on success. A single CancellationTokenSource per instance is shared by both listing
 * loops and is cancelled by a new load, by cancel or on exit. Cancellation is only traced, while
 * any other error sends the context back to idle and is rethrown.
 */
using System;
using System.Collections.Async;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.InternalMediaStates
{
    public class InternalStorageMediaLoadingState : InternalStorageMediaStateBase
    {

        public override InternalStorageMediaState InternalMediaState { get; } = InternalStorageMediaState.Loading;
        
        private FolderItem _folder;
        private CancellationTokenSource _cts;


        public InternalStorageMediaLoadingState(InternalStorageMediaStateBase state, FolderItem folder)
            : base(state.InternalMediaContext)
        {
            _folder = folder;
            // Every new load builds a new loading state, so each listing gets its own source.
            _cts = new CancellationTokenSource();

        }

        #region event methods

        protected override async Task OnEnterAsync()
        {
            try
            {
                _cts.Token.ThrowIfCancellationRequested();
                var vm = InternalMediaContext.ViewModel;
                // Selection and items are cleared and the current folder set before listing, so
                // the view shows the target folder while entries stream in.
                vm.SelectedItem = null;
                vm.Items.Clear();
                vm.CurrentFolderItem = _folder;
                
                try
                {
                    Mvx.TaggedTrace("usr", GetType().Name + ".LoadItemsAsync Loading Items for " + _folder.Path);
                    
                    // Folders are listed before files, so folders come first in Items. The factory
                    // wraps each provider item, and its copy-to-internal and copy-to-clipboard
                    // actions are hidden. The pauser token is passed alongside the cancellation
                    // token.
                    await
                        vm.Provider.GetFoldersAsync(_folder, _cts.Token,
                            InternalMediaContext.ViewModel.ListDirectoryPauser.Token)
                            .ForEachAsync(item =>
                            {
                                var newItem = vm.Factory.Create(item);
                                newItem.ShowCopyToInternal = false;
                                newItem.ShowCopyItemToClipboard = false;
                                vm.Items.Add(newItem);
                            } , _cts.Token);

                        _cts.Token.ThrowIfCancellationRequested();

                        await
                            vm.Provider.GetFilesAsync(_folder, _cts.Token,
                                InternalMediaContext.ViewModel.ListDirectoryPauser.Token)
                                .ForEachAsync(item =>
                                {
                                    var newItem = vm.Factory.Create(item);
                                    newItem.ShowCopyToInternal = false;
                                    newItem.ShowCopyItemToClipboard = false;
                                    vm.Items.Add(newItem);
                                }, _cts.Token);
                        _cts.Token.ThrowIfCancellationRequested();
                        // Reached only when both listings complete without cancellation.
                        InternalMediaContext.ChangeState(new InternalStorageMediaLoadedState(this), "OnEnterAsync");
                    }
                    catch (OperationCanceledException oce)
                    {
                        Mvx.TaggedTrace("usr", GetType().Name + ".LoadItemsAsync canceled for " + _folder.Path, oce);
                    }
                    finally
                    {
                        // Once the source is cleared, later calls that cancel through the
                        // null-conditional operator do nothing.
                        _cts = null;
                    }
                }
                catch (Exception)
                {
                    InternalMediaContext.ChangeState(new InternalStorageMediaIdleState(this), "OnEnterAsync");
                    throw;
                }
        }

        public override Task LoadItemsAsync(FolderItem folder)
        {
            // Stops the running listing before the base switches to a new loading state for the
            // other folder.
            _cts?.Cancel(true);
            return base.LoadItemsAsync(folder);
        }

        protected override async Task OnExitAsync()
        {
            _cts?.Cancel(true);               
        }

        public override Task CancelAsync()
        {
            _cts?.Cancel(true);
            // Unlike the base, cancel here also puts the context back to idle.
            return InternalMediaContext.ChangeStateAsync(new InternalStorageMediaIdleState(this), "CancelAsync");
        }

        #endregion
    }
}

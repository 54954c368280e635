/*
 * Runs a state machine for USB media browsing. Create stores the owning view model and a name,
 * then switches to an idle state. LoadItemsAsync, CancelAsync and the USBMediaState property all
 * pass through to whichever state is current, so what they do changes as states are swapped.
 */
#region using dircetives
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser;
using MvvmCross.Platform;
using System.Threading.Tasks;
#endregion

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    public class USBMediaContext : ContextBase<USBMediaStateBase>
    {
        #region Public Properties
        public USBMediaState USBMediaState
        {
            get { return State.USBMediaState; }
        }

        public USBMediaProviderViewModel ViewModel
        {
            get;
            private set;
        }
        #endregion

        #region Constructors
        public USBMediaContext()
            : base()
        {
        }

        public void Create(USBMediaProviderViewModel viewmodel, string name)
        {
            this.Name = name;
            this.ViewModel = viewmodel;
            // Wait blocks until the state change has finished, so Create returns with the idle
            // state installed; a failure surfaces here wrapped in an AggregateException.
            this.ChangeStateAsync(new USBMediaIdleState(this), "Create").Wait();
        }
        #endregion

        #region Item Loading
        public Task LoadItemsAsync(FolderItem folder)
        {
            return State.LoadItemsAsync(folder);
        }

        public Task CancelAsync()
        {
            return State.CancelAsync();
        }
        #endregion
    }
}

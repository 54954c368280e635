#region using directives
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser;
using MvvmCross.Platform;
#endregion

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    /// <summary>
    /// State for a browser that has loaded items. It can only be built from an existing state and
    /// shares that state's USBMediaContext, so moving between states keeps the same context.
    /// </summary>
    public class USBMediaLoadedState : USBMediaStateBase
    {
        #region Public Properties
        /// <summary>
        /// Get the name of the state usbselectorviewmodel is in.
        /// </summary>
        public override USBMediaState USBMediaState { get; } = USBMediaState.Loaded;
        #endregion

        #region Constructors
        /// <summary>
        /// State conversion constructor.
        /// </summary>
        /// <param name="state"></param>
        public USBMediaLoadedState(USBMediaStateBase state)
            : base(state.USBMediaContext)
        {
        }
        #endregion
    }
}

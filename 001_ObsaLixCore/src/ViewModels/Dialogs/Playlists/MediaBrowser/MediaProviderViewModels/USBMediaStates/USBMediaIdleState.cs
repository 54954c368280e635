/*
 * Idle state of the USB media state machine. It can be built directly from a context, or converted
 * from any other state, in which case it reuses that state's context.
 */
#region using directives
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser;
using MvvmCross.Platform;
#endregion

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaProviderViewModels.USBMediaStates
{
    public class USBMediaIdleState : USBMediaStateBase
    {
        #region Public Properties
        /// <summary>
        /// This property has no initializer and no constructor sets it, so it returns the enum's
        /// default value.
        /// </summary>
        public override USBMediaState USBMediaState { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Conversion Constructor
        /// </summary>
        /// <param name="state"></param>
        public USBMediaIdleState(USBMediaStateBase state)
            : base(state.USBMediaContext)
        {
        }

        public USBMediaIdleState(USBMediaContext context)
            : base(context)
        {
        }
        #endregion
    }
}

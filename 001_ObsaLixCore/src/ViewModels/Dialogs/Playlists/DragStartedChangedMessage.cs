namespace ObsaLix.Core.ViewModels.Dialogs.Playlists
{
    using MvvmCross.Plugins.Messenger;

    public class DragStartedChangedMessage : MvxMessage
    {
        public DragStartedChangedMessage(object sender, bool isDragStarted) : base(sender)
        {
            this.IsDragStarted = isDragStarted;
        }

        /// <summary>
        /// The private setter means only the constructor sets this flag, so every subscriber reads
        /// the same value.
        /// </summary>
        public bool IsDragStarted { get; private set; }
    }
}

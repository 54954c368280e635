/*
 * Messenger message carrying its sender and a busy flag that is read-only after construction.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class IsBusyChangedMesssage : MvxMessage
    {
        public IsBusyChangedMesssage(object sender, bool isBusy) : base(sender)
        {
            IsBusy = isBusy;
        }

        public bool IsBusy { get; private set; }
    }
}

/*
 * Messenger message carrying its sender and a page view model, both fixed after construction.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels
{
    public class PageChangedMesssage : MvxMessage
    {
        public PageChangedMesssage(object sender, IMvxPageViewModel page)
            : base(sender)
        {
            Page = page;
        }

        public IMvxPageViewModel Page { get; private set; }
    }
}

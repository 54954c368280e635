using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels
{
    /// <summary>
    /// Base page view model.
    /// </summary>
    public abstract class BasePageViewModel : BaseViewModel, IMvxPageViewModel
    {
        #region INavigation

        /// <summary>
        /// Called from the view when navigating to a new view
        /// </summary>
        public void NavigatingFrom()
        {
            // Public entry points only forward to the protected hooks. Derived view models
            // override OnNavigatingFrom and OnNavigatingTo, not these.
            OnNavigatingFrom();
        }

        /// <summary>
        /// Called in NavigatingFrom before the event is fired, so the view model can do its work.
        /// Use this method instead of overriding NavigatingFrom.
        /// </summary>
        protected virtual void OnNavigatingFrom()
        {
        }

        /// <summary>
        /// Called from the view when navigating to a view
        /// </summary>
        public void NavigatingTo()
        {
            // Same forwarding as NavigatingFrom; keep work in the hook.
            OnNavigatingTo();
            // A dialog shown over the page does not make it the current page.
            if (!(this is Dialogs.BaseDialogViewModel)) Messenger.Publish(new PageChangedMesssage(this, this));
        }

        /// <summary>
        /// Called in NavigatingTo before the event is fired, so the view model can do its work.
        /// Use this method instead of overriding NavigatingTo.
        /// </summary>
        protected virtual void OnNavigatingTo()
        {
        }
        #endregion
    }
}

/*
 * Base class for page views. It turns the public NavigatingTo and NavigatingFrom calls into
 * protected virtual hooks, which do nothing until a subclass overrides them.
 */
using MvvmCross.Wpf.Views;

namespace ObsaLix.WPF.Views
{
    public class BasePageView : MvxWpfView, IMvxPageView
    {
        public BasePageView()
        {
        }

        public void NavigatingFrom()
        {
            OnNavigatingFrom();
        }

        protected virtual void OnNavigatingFrom()
        {
        }

        public void NavigatingTo()
        {
            OnNavigatingTo();
        }

        protected virtual void OnNavigatingTo()
        {
        }
    }
}

/*
 * Hosts a dialog view model inside the owning main view's dialog container and drives its open and
 * close lifecycle. ShowDialogAsync adds the control to the container, waits for WPF's Loaded event
 * through WaitForLoadAsync, then calls NavigatingTo on the view model. HideDialogAsync plays a
 * cloned closing storyboard, removes the control once it completes, then calls NavigatingFrom. The
 * load and close paths share one completion source, so closing also releases a caller still
 * waiting for load.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Dialogs;

namespace ObsaLix.WPF.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for DialogView.xaml
    /// </summary>
    public partial class DialogView : UserControl
    {
        protected DialogSettings DialogSettings { get; private set; }
        protected MainView OwningView { get; set; }
        protected BaseDialogViewModel ViewModel { get; set; }

        /// <summary>
        /// When the body changes, the old body leaves the logical tree and the new one joins it. A
        /// FrameworkElement body also hands its alignment and margin to Content_PART.
        /// </summary>
        public static readonly DependencyProperty DialogBodyProperty =
            DependencyProperty.Register(nameof(DialogBody), typeof(object), typeof(DialogView),
                new PropertyMetadata(null, (o, e) =>
                {
                    var bc = o as DialogView;
                    if (null != bc)
                    {
                        if (null != e.OldValue)
                            bc.RemoveLogicalChild(e.OldValue);


                        if (null != e.NewValue)
                        {
                            bc.AddLogicalChild(e.NewValue);

                            var fe = e.NewValue as FrameworkElement;

                            if (null != fe)
                            {
                                bc.Content_PART.HorizontalAlignment = fe.HorizontalAlignment;

                                bc.Content_PART.VerticalAlignment = fe.VerticalAlignment;

                                bc.Content_PART.Margin = fe.Margin;

                                // A body with Margin 10 leaves Content_PART with Margin 10 and
                                // itself with 0, so the spacing is applied once.
                                fe.Margin = new Thickness(0);
                            }
                        }
                    }
                }));

        public object DialogBody
        {
            get => GetValue(DialogBodyProperty);
            set => SetValue(DialogBodyProperty, value);
        }

        /// <summary>
        /// Created once per instance and shared with WaitForCloseAsync, which completes it so a
        /// pending load wait cannot hang.
        /// </summary>
        private TaskCompletionSource<object> _loadTCS = new TaskCompletionSource<object>();

        public DialogView(MainView owningView, BaseDialogViewModel viewModel)
        {
            DialogSettings = viewModel.Settings;
            OwningView = owningView;
            ViewModel = viewModel;

            InitializeComponent();

            LayoutRoot.DataContext = ViewModel;
            // Starts invisible; WaitForCloseAsync treats opacity 0 as nothing to animate.
            Opacity = 0;
        }

        public Task WaitForLoadAsync()
        {
            this.Dispatcher.VerifyAccess();

            // Loaded has already fired, so waiting on the event would never finish.
            if (IsLoaded)
                return Task.FromResult((object)null);

            RoutedEventHandler handler = null;

            // Detaches itself so it runs only on the first Loaded, then focuses the dialog before
            // completing the wait.
            handler = (sender, args) =>
            {
                this.Loaded -= handler;

                this.Focus();

                _loadTCS.TrySetResult(null);
            };

            this.Loaded += handler;

            return _loadTCS.Task;
        }

        public Task WaitForCloseAsync()
        {
            _loadTCS?.TrySetResult(null);

            // An invisible dialog finishes closing at once without playing the storyboard.
            if (this.Opacity == 0)
                return Task.FromResult((object)null);

            var tcs = new TaskCompletionSource<object>();

            Storyboard closingStoryboard = this.Resources["DialogCloseStoryboard"] as Storyboard;

            if (null == closingStoryboard)
                throw new InvalidOperationException("Unable to find the dialog closing storyboard. Did you forget to add BaseMetroDialog.xaml to your merged dictionaries?");

            EventHandler handler = null;

            handler = (sender, args) =>
            {
                closingStoryboard.Completed -= handler;

                tcs.TrySetResult(null);
            };

            // The handler captures this variable, so it detaches from the clone that actually
            // runs.
            closingStoryboard = closingStoryboard.Clone();

            closingStoryboard.Completed += handler;
            closingStoryboard.Begin(this);

            return tcs.Task;
        }

        /// <summary>
        /// Runs the dialogs opening logic and waits for it to be fully loaded
        /// </summary>
        /// <returns></returns>
        public async Task ShowDialogAsync()
        {
            this.Dispatcher.VerifyAccess();

            // Joining the visual tree is what raises Loaded, so this must come before the wait.
            this.OwningView.DialogContainer.Children.Add(this);

            //Wait for the dialog to load
            await WaitForLoadAsync();

            //Notify the view model that we have finished navigating so it can run its logic
            ((BasePageViewModel)ViewModel).NavigatingTo();
        }

        /// <summary>
        /// Runs the dialogs closing logic and waits for it to close
        /// </summary>
        /// <returns></returns>
        public async Task HideDialogAsync()
        {
            this.Dispatcher.VerifyAccess();

            //Wait for the dialog to close
            await WaitForCloseAsync();

            // Removal waits for the storyboard so the closing animation stays visible to the end.
            this.OwningView.DialogContainer.Children.Remove(this);

            //Nofity the view model that we are leaving
            ((BasePageViewModel)ViewModel).NavigatingFrom();
        }
    }
}

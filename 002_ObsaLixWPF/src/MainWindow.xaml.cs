/*
 * Hosts the main WPF window. The constructor caps the animation frame rate and restores the saved
 * size, position and maximized state from user settings. The Closing handler always cancels the
 * close and asks through the interaction service whether to exit. Only when the answer is Close
 * does it save the window geometry, terminate the encoder service and shut the application down.
 */
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.WPF.Properties;
using System;
using System.Windows;
using System.Windows.Media.Animation;
using ObsaLix.Core.Providers;
using MvvmCross.Platform;

namespace ObsaLix.WPF
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// True while the exit dialog is showing, so any Closing event raised meanwhile returns at
        /// once and only one dialog is open at a time.
        /// </summary>
        private bool _closing = false;

        public MainWindow()
        {
            //Limit animations to 30 fps
            Timeline.DesiredFrameRateProperty.OverrideMetadata(
                typeof(Timeline),
                new FrameworkPropertyMetadata { DefaultValue = 30 });

            InitializeComponent();
            LoadWindowSettings();
            this.Closing += MainWindow_Closing;
        }

        protected override void OnContentChanged(object oldContent, object newContent)
        {
            base.OnContentChanged(oldContent, newContent);
        }

        private void LoadWindowSettings()
        {
            // Any failure reading the settings is swallowed, which leaves the XAML size and
            // position in place; a first run gets the defaults 0, 0, 1280 x 768, not maximized.
            try
            {
                this.Height = Settings.Default.MainViewHeight;
                this.Width = Settings.Default.MainViewWidth;
                this.Top = Settings.Default.MainViewTop;
                this.Left = Settings.Default.MainViewLeft;
                if (Settings.Default.MainViewIsMaximized)
                    this.WindowState = System.Windows.WindowState.Maximized;
            }
            catch
            {

            }
        }

        private async void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancel must be set before the first await, because the handler hands control back to
            // WPF at the await and the window reads Cancel then; this holds the close back until
            // the user's answer is known.
            e.Cancel = true;

            if (_closing)
                return;

            _closing = true;
            try
            {
                ApplicationExitDialogViewModel dialog = ObjectCreator.CreateAndStart<ApplicationExitDialogViewModel>();
                var result = await Mvx.Resolve<IInteractionService>().ShowDialogAsync<ApplicationExitDialogButtons>(dialog);

                if (result == ApplicationExitDialogButtons.Close)
                {
                    //remember the user's window preferences
                    Settings.Default.MainViewTop = this.Top;
                    Settings.Default.MainViewLeft = this.Left;
                    Settings.Default.MainViewWidth = this.Width;
                    Settings.Default.MainViewHeight = this.Height;
                    Settings.Default.MainViewIsMaximized = this.WindowState == WindowState.Maximized;
                    Settings.Default.Save();

                    //terminate service:
                    Mvx.Resolve<IEncoder100Service>()?.Terminate();

                    //close the application
                    Application.Current.Shutdown();
                }
            }
            finally
            {
                // Cleared whatever the outcome, so after a dismissed or failed dialog the next
                // close attempt asks again.
                _closing = false;
            }
        }
    }
}

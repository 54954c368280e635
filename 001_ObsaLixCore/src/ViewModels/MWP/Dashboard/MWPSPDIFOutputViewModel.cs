/*
 * Presents the first S/PDIF audio output and lets the user pick which numbered input its audio
 * follows. SelectedInputConnectorViewModel reads and writes Output.AudioFollowWindow by matching
 * it against each input view model's Number. When AudioFollowWindow changes on the output, the
 * handler reassigns the selection so bound views are notified; disposal unsubscribes before
 * releasing the output and the input collection.
 */
using System.Linq;
using System.Collections.ObjectModel;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using ObsaLix.Core.ViewModels.Dashboard;
using System.ComponentModel;

namespace ObsaLix.Core.ViewModels.MWP.Dashboard
{
    public class MWPSPDIFOutputViewModel : BaseViewModel
    {
        private SPDIFOutputConnector _output;
        public ObservableViewModelCollection<MWPInputConnectorViewModel, InputConnector> InputViewModels { get; private set; }
        public SPDIFOutputConnector Output
        {
            get { return _output; }
            set { _output = value; RaisePropertyChanged(nameof(Output)); }
        }

        public MWPInputConnectorViewModel SelectedInputConnectorViewModel
        {
            // Derived on each read: returns the view model whose Number equals AudioFollowWindow,
            // or null when none matches.
            get => InputViewModels.FirstOrDefault(a => a.Number == Output.AudioFollowWindow);
            set
            {
                // A null selection is ignored, so nothing is written and no notification is
                // raised.
                if (value == null) return;
                if (Output != null)
                    Output.AudioFollowWindow = value.Number;

                RaisePropertyChanged(nameof(SelectedInputConnectorViewModel));
            }
        }

        public override void Start()
        {
            // First, not FirstOrDefault: Start expects at least one S/PDIF output in the
            // configuration.
            Output = ConfigurationService.Configuration.AllAudioOutputs.OfType<SPDIFOutputConnector>().First();
            var inputs = new ObservableCollection<InputConnector>(ConfigurationService.Configuration.AllInputs);
            // Each factory call takes the next number, so the first view model created gets 1, the
            // second 2, and so on; the anonymous names match Create's parameters.
            int inputNumber = 1;
            InputViewModels = new ObservableViewModelCollection<MWPInputConnectorViewModel, InputConnector>(inputs,
                        i => Providers.ObjectCreator.CreateAndStart<MWPInputConnectorViewModel>(new { input = i, number = inputNumber++ }));

            Output.PropertyChanged += Output_PropertyChanged;
        }

        private void Output_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if(sender == Output)
            {
                // Audio Follow window changed
                if (e.PropertyName == nameof(Output.AudioFollowWindow))
                {
                    SelectedInputConnectorViewModel = InputViewModels.FirstOrDefault(a => a.Number == Output.AudioFollowWindow);
                }
            }
        }

        protected override void OnDisposeManaged()
        {
            Output.PropertyChanged -= Output_PropertyChanged;
            Output = null;

            InputViewModels.Dispose();
            InputViewModels = null;
        }


        /// <summary>
        /// Called to show settings for the S/PDIF output
        /// </summary>
        [MvxCommand("ShowOutputSettings")]
        public void ShowOutputSettings()
        {
            UsageReporting.ReportUsage("MWP_Dashboard_Output_ShowSettings", Output?.FullName ?? "");
            Messenger.Publish(new ShowSettingsMessage(this, Output, true));
        }
    }
}

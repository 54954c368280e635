using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using System.Collections.Generic;

namespace ObsaLix.Core.ViewModels.Settings.FrontPanels
{
    public class SourceButtonViewModel : ButtonViewModelBase
    {
        private VideoInputConnector _sourceItem;

        /// <summary>
        /// All the available sources for the current box
        /// </summary>
        public IEnumerable<VideoInputConnector> AvailableSources
        {
            // Rebuilt on each enumeration, so it always reflects the configuration's current
            // inputs.
            get
            {
                // Add the empty input connector that sets the button back to its default
                yield return InputConnector.NoInputConnector;

                // Return all the video input connectors
                foreach (var connector in Button.Configuration.AllVideoInputs)
                {
                    yield return connector;
                }
            }
        }

        public VideoInputConnector SourceItem
        {
            get
            {
                return _sourceItem;
            }
            set
            {
                _sourceItem = value;
                // Also raised during Create, so listeners see the initial selection when a
                // Messenger is present.
                Messenger?.Publish(new FrontPanelMappingItemSelectionChanged(this));
            }
        }

        public override void Create(FrontPanelButton button)
        {
            base.Create(button);

            SourceItem = Button.Input;
        }

        public override void Save()
        {
            // The chosen source reaches the button only on save; until then Button.Input is
            // untouched.
            Button.Input = SourceItem;
        }
    }
}

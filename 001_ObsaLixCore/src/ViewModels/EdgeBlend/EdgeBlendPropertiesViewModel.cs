using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Core.ViewModels;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.EdgeBlend
{
    public class EdgeBlendPropertiesViewModel : BasePageViewModel
    {
        private MvxSubscriptionToken _editorItemSelectionChangedMessageToken;
        private MvxSubscriptionToken _propertyChangedMessageToken;

        /// <summary>
        /// The collection is created here rather than in the constructor. The selection-change
        /// subscription lasts for the whole view model lifetime, not just while the page is shown.
        /// </summary>
        public override void Start()
        {
            SelectedOutputs = new ObservableCollection<VideoOutputConnector>();

            // Subscribe to the message that tells us to update our properties.
            this._editorItemSelectionChangedMessageToken = Messenger?.Subscribe<EditorItemSelectionChangedMessage>(UpdateSelectedOutputs);
        }

        /// <summary>
        /// Wires up event handlers when this <see cref="EdgeBlendPropertiesViewModel"/> becomes the active page.
        /// </summary>
        protected override void OnNavigatingTo()
        {
            base.OnNavigatingTo();
            // Property messages are only needed while this page is active. Receiving them on the
            // main thread lets the raised notifications update bound UI.
            this._propertyChangedMessageToken = Messenger?.SubscribeOnMainThread<PropertyChangedMessage>(DoPropertyChangedMessage);
        }

        /// <summary>
        /// Severs event handlers when something else becomes the active page.
        /// </summary>
        protected override void OnNavigatingFrom()
        {
            base.OnNavigatingFrom();
            // The token is not cleared after unsubscribing. Repeated navigation replaces it on the
            // next OnNavigatingTo call.
            if (this._propertyChangedMessageToken != null)
                Messenger?.Unsubscribe<PropertyChangedMessage>(this._propertyChangedMessageToken);
        }

        /// <summary>
        /// Severs event handlers and clears out the <see cref="SelectedOutputs"/> collection.
        /// </summary>
        protected override void OnDisposeManaged()
        {
            // This reuses the navigation teardown so the property-message subscription is released
            // even if the page was never navigated away from.
            OnNavigatingFrom();

            // Unsubscribe from the message that tells us to update our properties.
            Messenger?.Unsubscribe<EditorItemSelectionChangedMessage>(this._editorItemSelectionChangedMessageToken);

            SelectedOutputs.Clear();
            // After dispose, any getter that reads SelectedOutputs will throw.
            SelectedOutputs = null;
        }

        #region Events and Event Handlers

        private void UpdateSelectedOutputs(EditorItemSelectionChangedMessage obj)
        {
            switch (obj.Action)
            {
                case SelectionChangedAction.Add:
                    foreach (EditorItem newItem in obj.NewItems)
                    {
                        // Only video outputs are tracked. Other selected editor items are ignored.
                        if (newItem.Item is VideoOutputConnector)
                        {
                            SelectedOutputs.Add(newItem.Item as VideoOutputConnector);
                        }
                    }
                    break;
                case SelectionChangedAction.Remove:
                    foreach (EditorItem oldItem in obj.OldItems)
                    {
                        if (oldItem.Item is VideoOutputConnector)
                        {
                            SelectedOutputs.Remove(oldItem.Item as VideoOutputConnector);
                        }
                    }
                    break;
                case SelectionChangedAction.Clear:
                    SelectedOutputs.Clear();
                    break;
            }
            // Every bound value depends on the selection, so each is re-raised after any change.
            RaisePropertyChanged(() => BlackBoost);
            RaisePropertyChanged(() => SelectedOutputName);
            RaisePropertyChanged(() => GammaRed);
            RaisePropertyChanged(() => GammaGreen);
            RaisePropertyChanged(() => GammaBlue);
            RaisePropertyChanged(() => SCurve);
            RaisePropertyChanged(() => IsSelectedItemsProjector);
        }

        private async void DoPropertyChangedMessage(PropertyChangedMessage obj)
        {
            // Messages from any output raise notifications, not just from selected ones. The
            // getters then re-read the current selection.
            if (obj.Sender is VideoOutputConnector)
            {
                switch (obj.PropertyName)
                {
                    case nameof(VideoOutputConnector.DisplayType):
                        RaisePropertyChanged(() => IsSelectedItemsProjector);
                        break;
                    case nameof(VideoOutputConnector.SCurve):
                        RaisePropertyChanged(nameof(SCurve));
                        break;
                    case nameof(VideoOutputConnector.GammaBlue):
                        RaisePropertyChanged(nameof(GammaBlue));
                        break;
                    case nameof(VideoOutputConnector.GammaRed):
                        RaisePropertyChanged(nameof(GammaRed));
                        break;
                    case nameof(VideoOutputConnector.GammaGreen):
                        RaisePropertyChanged(nameof(GammaGreen));
                        break;
                    // Black boost is read from Centre_BB, so a change to that property refreshes
                    // BlackBoost.
                    case nameof(VideoOutputConnector.Centre_BB):
                        RaisePropertyChanged(nameof(BlackBoost));
                        break;
                }
            }
        }

        #endregion

        #region Models we bind to

        /// <summary>
        /// This is true for an empty selection, because All over no items succeeds.
        /// </summary>
        public bool IsSelectedItemsProjector => SelectedOutputs.All(o => o.DisplayType == DisplayType.Projector);

        /// <summary>
        /// The Alias of the <see cref="VideoOutputConnector"/> that are selected.
        /// </summary>
        public string SelectedOutputName
        {
            get
            {
                if (SelectedOutputs.Count == 1)
                {
                    var output = SelectedOutputs[0];
                    return output.Alias;
                }
                else if (SelectedOutputs.Count > 1)
                {
                    return $"[{SelectedOutputs.Count} outputs selected]";
                }

                // Null is returned when nothing is selected, so the name field shows empty.
                return null;
            }
        }

        /// <summary>
        /// Gets or sets the S Curve of the VideoOutputConnectors of the <see cref="SelectedOutputs"/>.
        /// </summary>
        public double? SCurve
        {
            get
            {
                // If there is anything selected, and everything in Selected Outputs has the same value...
                if (SelectedOutputs.Count > 0)
                {
                    // Max is used only as a reference value. If every output equals it, they all
                    // agree. If the outputs differ, or nothing is selected, the getter falls back
                    // to the default 1.0 rather than null.
                    double max = SelectedOutputs.Max(e => e.SCurve);

                    if (SelectedOutputs.All(e => e.SCurve == max))
                        return max;
                }
                return 1.0d;
            }
            set
            {
                // A null from the UI, such as a cleared field, leaves the outputs untouched.
                if (value != null)
                {
                    foreach (var output in SelectedOutputs)
                    {
                        output.SCurve = value.Value;
                    }
                }
            }
        }

        public int? BlackBoost
        {
            get
            {
                // If there is anything selected, and everything in Selected Outputs has the same value...
                if (SelectedOutputs.Count > 0)
                {
                    // With mixed values, or nothing selected, the getter returns 0.
                    var max = SelectedOutputs.Max(e => e.Centre_BB);
                    if (SelectedOutputs.All(e => e.Centre_BB == max))
                        return max;
                }
                return 0;
            }
            set
            {
                if (value != null)
                {
                    foreach (var output in SelectedOutputs)
                    {
                        // Black boost goes through SetBlackBoost rather than a direct property
                        // set.
                        output.SetBlackBoost((int)value);
                    }
                }
            }
        }

        public double? GammaRed
        {
            get
            {
                // If there is anything selected, and everything in Selected Outputs has the same value...
                if (SelectedOutputs.Count > 0)
                {
                    // Same pattern as SCurve: a common value is shown, otherwise the default 1.0.
                    double max = SelectedOutputs.Max(e => e.GammaRed);

                    if (SelectedOutputs.All(e => e.GammaRed == max))
                        return max;
                }
                return 1.0d;
            }
            set
            {
                if (value != null)
                {
                    foreach (var output in SelectedOutputs)
                    {
                        output.GammaRed = value.Value;
                    }
                }
            }
        }

        public double? GammaGreen
        {
            get
            {
                // If there is anything selected, and everything in Selected Outputs has the same value...
                if (SelectedOutputs.Count > 0)
                {
                    double max = SelectedOutputs.Max(e => e.GammaGreen);

                    if (SelectedOutputs.All(e => e.GammaGreen == max))
                        return max;
                }
                return 1.0d;
            }
            set
            {
                if (value != null)
                {
                    foreach (var output in SelectedOutputs)
                    {
                        output.GammaGreen = value.Value;
                    }
                }
            }
        }

        public double? GammaBlue
        {
            get
            {
                // If there is anything selected, and everything in Selected Outputs has the same value...
                if (SelectedOutputs.Count > 0)
                {
                    double max = SelectedOutputs.Max(e => e.GammaBlue);

                    if (SelectedOutputs.All(e => e.GammaBlue == max))
                        return max;
                }
                return 1.0d;
            }
            set
            {
                if (value != null)
                {
                    foreach (var output in SelectedOutputs)
                    {
                        output.GammaBlue = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// The collection of <see cref="VideoOutputConnector"/>s currently selected in the editor.
        /// </summary>
        public ObservableCollection<VideoOutputConnector> SelectedOutputs { get; private set; }

        /// <summary>
        /// Raises change notifications for all properties.
        /// </summary>
        public void RefreshAllPropertyValues()
        {
            RaiseAllPropertiesChanged();
        }
        #endregion

        #region Commands
        /// <summary>
        /// Resets edge blends and overlap scores.
        /// </summary>
        [MvxCommand("ResetEdgeBlend")]
        public async Task ResetEdgeBlend()
        {
            // The true argument is passed to each output's reset. The editor is then told once,
            // after all outputs are reset, with the Reset status.
            foreach (var output in SelectedOutputs)
                output.ResetEdgeBlend(true);

            // Messenger is used without a null check here, unlike in the subscription code.
            Messenger.Publish(new EditorItemEdgeBlendChangedMessage(this,
                    EdgeBlendChangedStatus.Reset));

            // Every property is re-raised, because resetting changes all of the values the page
            // binds to.
            RaiseAllPropertiesChanged();
        }
        #endregion
    }
}

/*
 * Drives the dashboard's properties pane. ShowSettingsMessage chooses what the pane shows and may
 * expand it. RegionExchangedMessage can swap a shown window for another region's source.
 * HideSettings collapses the pane. Placeable items are wrapped in a started EditorItem, and
 * anything else is shown as it arrives. Every pane visibility change and every show or hide
 * request is reported through UsageReporting. Both subscriptions are made on the main thread in
 * Start and released on dispose.
 */
using System;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dashboard
{
    public class MWPPropertiesViewModel : BaseViewModel
    {
        private object _selectedVideoSource;
        private bool _showPropertiesPane;
        private MvxSubscriptionToken _showSettingsMessageToken;
        private MvxSubscriptionToken _regionExchangedMessageToken;

        public object SelectedVideoSource
        {
            get { return _selectedVideoSource; }
            set
            {
                _selectedVideoSource = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowPropertiesPane
        {
            get { return _showPropertiesPane; }
            set
            {
                // Reports the underlying item, unwrapped from an EditorItem, together with the new
                // value. The report is sent before the value is stored, even when the value is
                // unchanged.
                UsageReporting.ReportUsage("MWP_Dashboard_Properties_ShowPropertiesPane", String.Format("{0} {1}", SelectedVideoSource is EditorItem ? (SelectedVideoSource as EditorItem)?.Item : SelectedVideoSource, value));
                _showPropertiesPane = value;
                RaisePropertyChanged();
            }
        }

        public override void Start()
        {
            _showSettingsMessageToken = Messenger.SubscribeOnMainThread<ShowSettingsMessage>(ShowSettingsChanged);
            _regionExchangedMessageToken = Messenger.SubscribeOnMainThread<RegionExchangedMessage>(RegionExchangedChanged);
        }

        protected override void OnDisposeManaged()
        {
            Messenger.Unsubscribe<ShowSettingsMessage>(_showSettingsMessageToken);
            Messenger.Unsubscribe<RegionExchangedMessage>(_regionExchangedMessageToken);
        }

        private void ShowSettingsChanged(ShowSettingsMessage obj)
        {
            // IPlaceableItem instances get a fresh EditorItem on every message, while other items
            // are kept as is.
            var item = obj.Item is IPlaceableItem ? ObjectCreator.CreateAndStart<EditorItem>(new { obj.Item }) : obj.Item;
            UsageReporting.ReportUsage("MWP_Dashboard_Properties_ShowSettings", String.Format("{0}", obj.Item));
            SelectedVideoSource = item;
            // ShouldExpand can open the pane but never closes it. An open pane stays open, and a
            // closed pane stays closed when ShouldExpand is false.
            ShowPropertiesPane = ShowPropertiesPane || obj.ShouldExpand;
        }

        private void RegionExchangedChanged(RegionExchangedMessage obj)
        {
            // Applies only while the pane shows an EditorItem that wraps a Window.
            var window = (SelectedVideoSource as EditorItem)?.Item as Window;
            // When the new region's video source is the shown window, the pane switches to a fresh
            // EditorItem for the video source of obj.Region.
            if (window != null && obj.NewRegion.VideoSource == window)
            {
                SelectedVideoSource = ObjectCreator.CreateAndStart<EditorItem>(new { Item = obj.Region.VideoSource });
            }
        }

        [MvxCommand("HideSettings")]
        public void HideSettings()
        {
            UsageReporting.ReportUsage("MWP_Dashboard_Properties_HideSettings", String.Format("{0}", SelectedVideoSource is EditorItem ? (SelectedVideoSource as EditorItem)?.Item : SelectedVideoSource));
            // Goes through the property, so the collapse is reported a second time by the setter.
            ShowPropertiesPane = false;
        }
    }

    public class ShowSettingsMessage : MvxMessage
    {
        /// <summary>
        /// shouldExpand defaults to true, so senders expand the pane unless they pass false.
        /// </summary>
        public ShowSettingsMessage(object sender, object item, bool shouldExpand = true) : base(sender)
        {
            Item = item;
            ShouldExpand = shouldExpand;
        }

        public object Item { get; set; }
        public bool ShouldExpand { get; set; }
    }
}

/*
 * Presents one discovered encoder device as a media browser entry, connecting device management,
 * removal, encoding start and stop, stream preview, and unicast or multicast add-to-queue and
 * add-to-playlist commands to the encoder service, the dialogs and the messenger. Start subscribes
 * to the encoder's property changes and OnDisposeManaged unsubscribes. In between, IsAccessible
 * and State changes are relayed as changes of the Can properties that gate the commands. Removal
 * and the add commands reach other view models through published messages.
 * PlaylistShowDetailsMessage is a messenger message carrying only its sender.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.ViewModels.Settings.CardConfiguration;
using ObsaLix.Core.Providers;
using System.ComponentModel;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class PlaylistShowDetailsMessage : MvvmCross.Plugins.Messenger.MvxMessage
    {
        public PlaylistShowDetailsMessage(object sender) : base(sender)
        {
        }
    }

    public class Encoder100MediaBrowserItemViewModel : MediaBrowserItemViewModelBase<Encoder100Item>
    {
        public override void Start()
        {
            base.Start();

            // Paired with the unsubscribe in OnDisposeManaged; without it the encoder's event
            // would keep this view model reachable and raising notifications after disposal.
            Item.Encoder.PropertyChanged += Item_PropertyChanged;
        }

        protected override void OnDisposeManaged()
        {
            Item.Encoder.PropertyChanged -= Item_PropertyChanged;
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only the two encoder properties that feed command availability are handled; any
            // other property name is ignored.
            switch (e.PropertyName)
            {
                case "IsAccessible":
                    RaisePropertyChanged(() => CanManageDevice);
                    RaisePropertyChanged(() => CanRemoveDevice);
                    break;
                // The three encoding flags read Item.IsEncoding, so a State change is the cue to
                // re-query all of them.
                case "State":
                    RaisePropertyChanged(() => CanStartEncoding);
                    RaisePropertyChanged(() => CanStopEncoding);
                    RaisePropertyChanged(() => CanPreviewStream);
                    break;
            }
        }

        public override GroupNamesEnum Group => GroupNamesEnum.Discovered;
        public override string GroupName => GroupDisplayNames.DiscoveredGroupName;

        [MvxCommand("ManageDevice", "CanManageDevice")]
        public async Task ManageDevice()
        {
            try
            {
                var settings = ObjectCreator.CreateAndStart<ManageEncoder100DialogViewModel>(new { Item.Encoder });
                await InteractionService.ShowDialogAsync<ManageEncoder100Buttons>(settings);
            }
            catch (Exception e)
            {
                // Failures are logged under the IPS tag and swallowed, so the command's task
                // completes without faulting.
                Mvx.TaggedError("IPS", $" {this}.ManageDevice: {Item.Encoder.Name} {Item.Encoder.URL} {e.Message}");
            }
        }

        public bool CanManageDevice => Item.Encoder.IsAccessible;

        [MvxCommand("RemoveDevice", "CanRemoveDevice")]
        public async Task RemoveDevice()
        {
            try
            {
                UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_RemoveDevice", $"{Item.Encoder.Name} {Item.Encoder.URL}");

                var settings = new DialogSettings { AffirmativeButtonText = "Remove" };
                // Only the Affirmative button removes the device; any other returned button is
                // reported as a cancel.
                if (await InteractionService.ShowMessageDialogAsync("Remove ENOCDER-100", $"Name: {Item.Encoder}\n\nURL: {Item.Encoder.URL}\n\nDo you want to remove the encoder from the list?", MessageDialogOptions.DestructiveAffirmativeAndNegative, settings) == MessageDialogButtons.Affirmative)
                {
                    UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_RemoveDevice_Remove", $"{Item.Encoder.Name} {Item.Encoder.URL}");

                    // The removed message is published only after the service removal completes;
                    // if the removal throws, no message goes out and the error is logged below.
                    await Encoder100Service.RemoveDevice(Item.Encoder);
                    Messenger.Publish(new Encoder100RemovedMessage(this, Item.Encoder));
                }
                else
                {
                    UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_RemoveDevice_Cancel", $"{Item.Encoder.Name} {Item.Encoder.URL}");
                }
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.RemoveDevice: {Item.Encoder.Name} {Item.Encoder.URL} {e.Message}");
            }
        }

        /// <summary>
        /// The inverse of CanManageDevice: only an unreachable encoder can be removed, so exactly
        /// one of manage and remove is enabled at any moment.
        /// </summary>
        public bool CanRemoveDevice => !Item.Encoder.IsAccessible;
        
        [MvxCommand("StopEncoding", "CanStopEncoding")]
        public async Task StopEncoding()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_StopEncoding", $"{Item.Encoder.Name} {Item.Encoder.URL}");
            await Encoder100Service.StopEncoding(Item.Encoder);
        }

        /// <summary>
        /// Together with CanStartEncoding, exactly one of start and stop is enabled, decided by
        /// Item.IsEncoding.
        /// </summary>
        public bool CanStopEncoding => Item.IsEncoding;

        [MvxCommand("StartEncoding", "CanStartEncoding")]
        public async Task StartEncoding()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_StartEncoding", $"{Item.Encoder.Name} {Item.Encoder.URL}");
            await Encoder100Service.StartEncoding(Item.Encoder);
        }

        public bool CanStartEncoding => !Item.IsEncoding;

        [MvxCommand("UnicastAddToQueue")]
        public void UnicastAddToQueue()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_UnicastAddToQueue", $"{Item.Encoder.Name} {Item.Encoder.IPAddress}");

            var activeQueueItem = Item.GetActiveQueueItem();
            // The unicast item is published as GetActiveQueueItem returns it; placing it in the
            // queue is left to subscribers.
            Messenger.Publish(new Encoder100UnicastAddToQueueMessage(this, activeQueueItem, -1));
        }

        [MvxCommand("UnicastAddToPlaylist")]
        public void UnicastAddToPlaylist()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_UnicastAddToPlaylist", $"{Item.Encoder.Name} {Item.Encoder.IPAddress}");

            var activeQueueItem = Item.GetActiveQueueItem();
            Messenger.Publish(new Encoder100UnicastAddToPlaylistMessage(this, activeQueueItem, -1));
        }

        [MvxCommand("MulticastAddToQueue")]
        public void MulticastAddToQueue()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_MulticastAddToQueue", $"{Item.Encoder.Name} {Item.Encoder.MulticastIPAddress}");

            var activeQueueItem = GetMulticastActiveQueueItem();
            Messenger.Publish(new Encoder100MulticastAddToQueueMessage(this, activeQueueItem, -1));
        }

        [MvxCommand("MulticastAddToPlaylist")]
        public void MulticastAddToPlaylist()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_MulticastAddToPlaylist", $"{Item.Encoder.Name} {Item.Encoder.MulticastIPAddress}");

            var activeQueueItem = GetMulticastActiveQueueItem();
            Messenger.Publish(new Encoder100MulticastAddToPlaylistMessage(this, activeQueueItem, -1));
        }

        /// <summary>
        /// Multicast differs from unicast only in this protocol override on the item built by
        /// GetActiveQueueItem.
        /// </summary>
        private IActiveQueueItem GetMulticastActiveQueueItem()
        {
            var activeQueueItem = Item.GetActiveQueueItem();
            activeQueueItem.Protocol = ActiveQueueItemProtocol.RTSPMulticast;

            return activeQueueItem;
        }
        
        [MvxCommand("PreviewStream", "CanPreviewStream")]
        public void PreviewStream()
        {
            UsageReporting.ReportUsage("Encoder100MediaBrowserItemViewModel_PreviewStream", $"{Item.Encoder.Name} {Item.Encoder.URL}");

            // The service is resolved from the MvvmCross container; the null-conditional call
            // skips the preview if resolution yields null.
            MvvmCross.Platform.Mvx.Resolve<IEncoder100Service>()?.PreviewStream(Item.Encoder.URL, Item.Encoder.Name);
        }

        /// <summary>
        /// Preview is offered under the same condition as stopping, only while the item is
        /// encoding.
        /// </summary>
        public bool CanPreviewStream => Item.IsEncoding;

    }
}

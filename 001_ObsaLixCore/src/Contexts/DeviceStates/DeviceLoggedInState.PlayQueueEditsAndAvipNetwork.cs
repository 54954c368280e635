/*
 * Forwards each active play queue edit to the device's play queue controller and applies new AVIP
 * network settings to an input card. Every method catches any failure and moves the device context
 * to a disconnected state, using a timeout reason for TimeoutException and a general reason for
 * anything else. For a card set to DHCP, the settings push also shows a progress dialog and waits,
 * with a time limit, until the card reports its leased address. A settings-changed message is
 * published once that wait finishes or times out.
 */
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Settings.CardConfiguration;

namespace ObsaLix.Core.Contexts.DeviceStates
{
    public partial class DeviceLoggedInState : DeviceConnectedState
    {
        /// <summary>
        /// Moves one queue item from fromIndex to toIndex on the given connector. Any index
        /// checking is left to the controller, and an error it raises ends in disconnection.
        /// </summary>
        public override async Task ActiveQueueMoveItemAsync(Media4KInputConnector connector, int fromIndex, int toIndex)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlayQueueController>().MoveItemAsync(connector, fromIndex, toIndex);
            }
            catch (TimeoutException ex)
            {
                // TimeoutException is caught before the general Exception clause. In the other
                // order this clause could never be reached, and the compiler would reject it.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "ActiveQueueMoveItemAsync");
                return;
            }
            catch (Exception ex)
            {
                // Any other error also disconnects the device. Because the exception is handled
                // here, callers see a completed task rather than a fault.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "ActiveQueueMoveItemAsync");
                return;
            }
        }

        /// <summary>
        /// Removes the item at removeIndex. Failures take the same two disconnect paths as the
        /// move.
        /// </summary>
        public override async Task ActiveQueueRemoveItemAtAsync(Media4KInputConnector connector, int removeIndex)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlayQueueController>().RemoveItemAtAsync(connector, removeIndex);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "ActiveQueueRemoveItemAtAsync");
                return;
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "ActiveQueueRemoveItemAtAsync");
                return;
            }
        }

        /// <summary>
        /// Sends the edited item to the controller, which applies it to the given connector's
        /// queue.
        /// </summary>
        public override async Task ActiveQueueEditItemAsync(Media4KInputConnector connector, IActiveQueueItem item)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlayQueueController>().EditItemAsync(connector, item);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "ActiveQueueEditItemAsync");
                return;
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "ActiveQueueEditItemAsync");
                return;
            }
        }

        /// <summary>
        /// Empties the queue for the connector.
        /// </summary>
        public override async Task ActiveQueueClearAsync(Media4KInputConnector connector)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlayQueueController>().ClearAsync(connector);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "ActiveQueueClearAsync");
                return;
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "ActiveQueueClearAsync");
                return;
            }
        }

        /// <summary>
        /// Asks the controller to update the queue properties for the connector.
        /// </summary>
        public override async Task ActiveQueueUpdatePropertiesAsync(Media4KInputConnector connector)
        {
            try
            {
                await DeviceContext.Device.Controllers.Get<IPlayQueueController>().UpdatePropertiesAsync(connector);
            }
            catch (TimeoutException ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "ActiveQueueUpdatePropertiesAsync");
                return;
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "ActiveQueueUpdatePropertiesAsync");
                return;
            }
        }

        /// <summary>
        /// The settings are pushed before the Ethernet interface is restarted, so the restart
        /// brings the card up with the new configuration.
        /// </summary>
        public override async Task PushAvipCardSettingsAsync(Media4KInputCard card)
        {
            try
            {
                await DeviceContext.Device.PushAvipCardSettingsAsync(card);
                await DeviceContext.Device.Controllers.Get<IMedia4KInputCardController>().RestartEthernetAsync(card);

                // Static settings need no wait and go straight to the change message. DHCP has to
                // wait for a lease before the address is known.
                if (card.AvipEthernetSettings.Mode == AvipNetworkMode.Dhcp)
                {
                    //The UI will now block for a while

                    using (var dlg = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
                    {
                        dlg.Title = $"Updating Network Settings [{card.FullName}]";
                        dlg.Message = $"Please wait...\n\nWhile the network settings update on your device.";

                        Mvx.Resolve<IInteractionService>().ShowProgressDialog(dlg);

                        // One token is shared by the poll and the timeout wrapper, so cancelling
                        // it reaches both.
                        var cts = new CancellationTokenSource();

                        try
                        {
                            // Passes a limit of 20000 to TimeoutAsync, which throws
                            // TimeoutException with the given message if the poll has not finished
                            // by then.
                            await WaitForNetworkDHCPSettingsToUpdate(card, cts.Token).TimeoutAsync(20000, 
                                cts.Token, 
                               withMessage: "Unable to get a valid DHCP Address.");
                        }
                        catch (TimeoutException ex)
                        {
                            // This inner catch handles the DHCP timeout by showing a dialog. The
                            // device stays logged in, and the exception never reaches the outer
                            // catch that would disconnect it.
                            await Mvx.Resolve<IInteractionService>().ShowMessageDialogAsync($"Updating Network Settings [{card.FullName}] Failed ", $"{ex.Message}\n\nPlease check you have a valid DHCP Server on the network and try again.", MessageDialogOptions.Affirmative, settings: new DialogSettings { AffirmativeButtonText = "Dismiss", });
                        }
                        finally
                        {
                            // Cancelling here signals the shared token, so a poll still running
                            // after a timeout is told to stop.
                            cts?.Cancel();
                        }
                    }
                }

                // Runs after a static push and after a DHCP wait, whether the wait succeeded or
                // timed out. The null-conditional call skips publishing if no messenger is
                // resolved.
                Mvx.Resolve<IMvxMessenger>()?.Publish(new AVIPNetworkSettingsChangedMessage(this, card));
            }
            catch (TimeoutException ex)
            {
                // A timeout from the push or the Ethernet restart lands here and disconnects the
                // device. A DHCP wait timeout does not, because the inner catch handles it first.
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(ex), true), methodName: "PushAvipCardSettingsAsync");
                return;
            }
            catch (Exception ex)
            {
                await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(ex), true), methodName: "PushAvipCardSettingsAsync");
                return;
            }
        }

        /// <summary>
        /// Completes once the card reports the address its DHCP server gave it, or when ct is
        /// cancelled.
        /// </summary>
        private Task WaitForNetworkDHCPSettingsToUpdate(Media4KInputCard card, CancellationToken ct)
        {
            return PollForInternalIPAddress(card, ct);
        }
    }
}

/*
 * Forwards each play-queue operation of a logged-in device to the play queue controller fetched
 * from the device's controller collection, passing the connector straight through. Every method
 * wraps the call the same way. A TimeoutException moves the device context to a
 * DeviceDisconnectedWithReasonState carrying a TimeoutReason, and any other exception does the
 * same with a GeneralReason. The exception is not rethrown, so after such a transition callers see
 * normal completion, or an empty list when fetching items.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts.DeviceStates.Reasons;
using ObsaLix.Core.Model.Playlists;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Contexts.DeviceStates
{
	public partial class DeviceLoggedInState : DeviceConnectedState
	{
		/// <summary>
		/// Returns the controller's items for the connector. On any failure the device is first
		/// switched to the disconnected state and then an empty list is returned.
		/// </summary>
		public override async Task<IList<IActiveQueueItem>> ActiveQueueGetItemsAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				// The controller is fetched from the collection anew on each call.
				// ConfigureAwait(false) lets the continuation run without the captured
				// synchronization context.
				return await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().GetItemsAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				// This TimeoutException catch must stay ahead of the general Exception catch. C#
				// rejects a general catch placed before a more specific one, and the timeout case
				// needs its own TimeoutReason. The string argument is this method's name.
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueueGetItemsAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				// If ChangeStateAsync itself throws, that exception escapes this method, since the
				// call is not inside the try.
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueueGetItemsAsync").ConfigureAwait(false);
			}

			// Reached only after one of the catch blocks has run, because on success the try
			// returns directly.
			return new List<IActiveQueueItem>();
		}

		/// <summary>
		/// Uses the same pattern but returns no result. Success and failure both complete the task
		/// normally, so a caller cannot tell from the task whether play reached the device.
		/// </summary>
		public override async Task ActiveQueuePlayAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().PlayAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueuePlayAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueuePlayAsync").ConfigureAwait(false);
			}
		}

		/// <summary>
		/// Stop, pause, next and previous repeat the identical pattern, each with a different
		/// controller method and state-change label.
		/// </summary>
		public override async Task ActiveQueueStopAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().StopAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueueStopAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueueStopAsync").ConfigureAwait(false);
			}
		}

		public override async Task ActiveQueuePauseAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().PauseAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueuePauseAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueuePauseAsync").ConfigureAwait(false);
			}
		}

		public override async Task ActiveQueueNextAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().NextAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueueNextAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueueNextAsync").ConfigureAwait(false);
			}
		}

		public override async Task ActiveQueuePreviousAsync(Model.Media4KInputConnector connector)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().PreviousAsync(connector).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueuePreviousAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueuePreviousAsync").ConfigureAwait(false);
			}
		}

		/// <summary>
		/// item and insertIndex are passed to the controller unchecked, so any range or null
		/// handling is left to it. An exception it throws, other than a timeout, ends in the
		/// GeneralReason disconnect.
		/// </summary>
		public override async Task ActiveQueueAddItemAsync(Model.Media4KInputConnector connector, IActiveQueueItem item, int insertIndex)
		{
			try
			{
				await DeviceContext.Device.Controllers.Get<Devices.Controllers.IPlayQueueController>().AddItemAsync(connector, item, insertIndex).ConfigureAwait(false);
			}
			catch (TimeoutException exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new TimeoutReason(exc), true), "ActiveQueueAddItemAsync").ConfigureAwait(false);
			}
			catch (Exception exc)
			{
				await DeviceContext.ChangeStateAsync(new DeviceDisconnectedWithReasonState(this, new GeneralReason(exc), true), "ActiveQueueAddItemAsync").ConfigureAwait(false);
			}
		}
	}
}

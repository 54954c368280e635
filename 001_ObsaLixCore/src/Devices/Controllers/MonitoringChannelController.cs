/*
 * Polls every slot connector of a device about every 5 seconds, refreshing each polled property
 * through Device.UpdatePropertyAsync until the loop is stopped or cancelled. StartAsync cancels
 * any earlier loop, creates a new token source and raises a start count that Stop lowers. Pause
 * remembers whether polling was requested so that Resume can restart it, while Disconnected clears
 * that memory. Each loop keeps its own token source locally and compares it with the shared field,
 * so only the loop that still owns the field calls Stop or clears it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Devices.Controllers;
using ObsaLix.Core.Model;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices.Controllers
{
	public class MonitoringChannelController : ControllerBase, IMonitoringChannelController
	{
		public void Pause()
		{
			// ShouldPollSlots must be read before Stop sets it to false.
			WasPollingSlots = ShouldPollSlots;
			Stop();
		}

		public void Disconnected()
		{
			WasPollingSlots = false;
			Stop();
		}

		public void Resume()
		{
			if (WasPollingSlots)
			{
				StartAsync().Forget();
			}
		}

		private int _pollingSlotsCount = 0;
		private CancellationTokenSource _cts;
		/// <summary>
		/// Read by Resume; ShouldPollSlots is the loop condition, and IsPollingSlots stays true
		/// until the loop exits.
		/// </summary>
		public bool WasPollingSlots { get; set; }
		public bool ShouldPollSlots { get; set; }
	    public bool IsPollingSlots { get; set; }

        public void Start()
		{
			StartAsync().Forget();
		}

		public async Task StartAsync()
		{
			Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync cts created {_pollingSlotsCount}");

			if (_cts != null)
			{
				Stop();
			}

			CancellationTokenSource cts;
			// The local copy lets the catch and finally blocks tell whether a later StartAsync has
			// replaced the shared field.
			_cts = (cts = new CancellationTokenSource());

			_pollingSlotsCount++;
			ShouldPollSlots = true;
		    IsPollingSlots = true;

			try
			{
				Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync {_pollingSlotsCount}");
				try
				{
					do
					{
						Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync begin {_pollingSlotsCount}");
						_cts.Token.ThrowIfCancellationRequested();
						await UpdateSlotsAsync(_cts.Token);
						Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync end {_pollingSlotsCount}");
						// Cancelling during this wait throws OperationCanceledException, which
						// ends the loop at once.
						await Task.Delay(5000, _cts.Token);
					} while (ShouldPollSlots);
				}
				finally
				{
					Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync stopped {_pollingSlotsCount}");
					// Runs on every exit; exceptions other than cancellation still propagate to
					// the caller.
					IsPollingSlots = false;
				}
			}
			catch (OperationCanceledException)
			{
				Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync cancelled {_pollingSlotsCount}");
				// Cancellation of the current loop also runs Stop, so the start count is
				// decremented here as well as by the caller.
				if (_cts == cts)
				{
					Stop();
				}
			}
			finally
			{
				Mvx.TaggedTrace("pol", $"StartPollingSlotsAsync cts = null {_pollingSlotsCount}");
				if (_cts == cts)
				{
					// A newer loop's token source is left in place.
					_cts = null;
				}
            }
		}

		public void Stop()
		{
			Mvx.TaggedTrace("pol", $"StopPollingSlots {_pollingSlotsCount}");
			ShouldPollSlots = false;

			_cts?.Cancel();
			
			// The count never drops below zero.
			if (_pollingSlotsCount > 0)
			{
				Mvx.TaggedTrace("pol", $"StopPollingSlots subtracted 1 from count {_pollingSlotsCount}");
				_pollingSlotsCount--;

				if (_pollingSlotsCount == 0)
				{
					Mvx.TaggedTrace("pol", $"StopPollingSlots no more polling required {_pollingSlotsCount}");
				}
			}
        }

		public async Task UpdateSlotsAsync(CancellationToken ct)
		{
			foreach (var slot in Device.Configuration.Slots)
			{
				ct.ThrowIfCancellationRequested();
				foreach (var slotItem in slot.Card.GetConnectors())
				{
					ct.ThrowIfCancellationRequested();
					await UpdateConnectorAsync(slotItem, ct);
				}
			}
		}

		public async Task UpdateConnectorAsync(Connector connector, CancellationToken ct)
		{
			foreach (var pollingItem in connector.GetUpdatePollingProperties())
			{
				ct.ThrowIfCancellationRequested();
				// The token is not passed down, so cancellation is seen only between properties.
				await UpdatePropertyAsync(pollingItem.Item, pollingItem.PropertyName);
			}
		}

		public Task UpdatePropertyAsync(DaltalinBase obj, string property)
		{
			return Device.UpdatePropertyAsync(obj, obj.FullName, property);
		}
	}
}

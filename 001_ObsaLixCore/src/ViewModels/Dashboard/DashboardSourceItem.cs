using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.ViewModels.Dashboard
{
	/// <summary>
	/// One window's source picker on the dashboard; each input item carries a state of -1
	/// (inactive), 0 (staged for a take) or 1 (active).
	/// </summary>
	public class DashboardSourceItem : BaseViewModel
	{
		public DashboardSourceItem()
		{
			Inputs = new ObservableNotifiableCollection<DashboardInputItem>();
		}

		public override void Start()
		{
			// Window and AvailableInputs must be set before Start, since both are read here.
			OriginalInput = Window.Input;
			PopulateInputsList();
		}

		public VideoInputConnector OriginalInput { get; set; }

		public Window Window { get; set; }

		public ObservableNotifiableCollection<DashboardInputItem> Inputs { get; set; }

		public List<VideoInputConnector> AvailableInputs { get; set; }


		public void PopulateInputsList()
		{
			Inputs.Clear();

			// Re-read so that a repopulate resets which input counts as the one already live.
			OriginalInput = Window.Input;

			foreach (var input in AvailableInputs)
			{
				if (Window.Input == input)
				{
					Inputs.Add(new DashboardInputItem(input) { CurrentState = 1 }); // Set the input to Active by Default
				}
				else
				{
					Inputs.Add(new DashboardInputItem(input));
				}
			}
		}

		public void ActiveChanged(VideoInputConnector input)
		{
			// Only items that are active or staged drop to inactive; items already at -1 are left
			// alone.
			Inputs.Where(i => i.CurrentState != 0).ForEach(i => i.CurrentState = -1);

			OriginalInput = input;

			// Matched by FullName rather than by reference, so several items with the same name
			// all become active.
			Inputs.Where(i => OriginalInput.FullName == i.Input.FullName).ForEach(i => i.CurrentState = 1);
		}

		[MvxCommand("SelectWindowToFollow")]
		public async Task SelectWindowToFollow()
		{
			// Send message requesting that the next input selected should follow this window
			Messenger?.Publish(new RequestSelectWindowToFollowMessage(this, Window.Canvas, Window));
		}

		/// <summary>
		/// Called when the user clicks on an input under a WindowViewModel
		/// </summary>
		[MvxCommand("SelectInput")]
		public async Task SelectInput(DashboardInputItem input)
		{
			if (input != null)
			{
				// Deactivate selected Output's input
				Inputs.ForEach(i => i.CurrentState = -1);

				// Set selected input
				Window.Input = input.Input;

				// In live mode the pick becomes active at once; otherwise it is only staged and
				// the live input keeps showing as active until the take.
				if (Application.ApplicationSettings.DashboardExecutionMode == DashboardExecutionMode.Immediate)
				{
					input.CurrentState = 1; // Set current input active
				}
				else
				{
					input.CurrentState = 0; // Set current input standby until they click the Preview Takebutton

					// Set original input State as Active
					Inputs.Where(i => OriginalInput.FullName == i.Input.FullName).ForEach(i => i.CurrentState = 1);
				}

				// Logged after the state is set, so the report shows 1 for live and 0 for staged.
				Mvx.Resolve<IUsageReportingService>()?.ReportUsage("Dashboard_SelectInput", $"{Window} {input.CurrentState}");
			}
			return;
		}

		/// <summary>
		/// Sends the configuration to the device while showing a progress dialog
		/// </summary>
		private async Task ImmediateTakeEdgeBlendPositionChange()
		{
			try
			{
				using (var dialog = ObjectCreator.CreateAndStart<ProgressDialogViewModel>())
				{
					dialog.Title = "Sending Configuration";
					dialog.Message = "Please wait while we send\nthe Configuration to your Device";
					InteractionService.ShowProgressDialog(dialog);
					await DeviceManagerService.PushAsync();
				}
			}
			catch
			{

			}

		}

		private bool IsOriginalInput(DashboardInputItem i)
		{
			return OriginalInput.FullName == i.Input.FullName;
		}
	}
}

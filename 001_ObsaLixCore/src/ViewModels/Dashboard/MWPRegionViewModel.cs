using System;
using System.Linq;
using ObsaLix.Core.Model;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Dashboard
{
	/// <summary>
	/// Model of the MWP region dashboard, responsible for the following management
	/// of the Shown/Active Window/Video device pair.
	/// 
	/// This model contains a single Window object which is thereafter bound to the 
	/// radio buttons on the MWP dashboard.
	/// 
	/// Multiple such Models exist which allow the user to interact with control 
	/// panels on the MWP page.
	/// 
	/// The Dashboard has two levels of options for each View - simple switch of 
	/// between active shown pairs (view-view swapped) , as well as showing any 
	/// active pair with a particular view
	/// 
	/// </summary>
	public class MWPRegionViewModel : BaseViewModel
	{
		bool _isExpanded;
		bool _isHighlighted;
		Region _region;
		private MvxSubscriptionToken _propertyChangedMessageToken;

		public bool IsExpanded
		{
			get { return _isExpanded; }
			set 
			{ 
				_isExpanded = value; 
				RaisePropertyChanged (() => IsExpanded);
			}
		}
		public bool IsHighlighted
		{
			get { return _isHighlighted; }
			set 
			{ 
				_isHighlighted = value; 
				RaisePropertyChanged (() => IsHighlighted);
			}
		}

		public Region Region
		{
			get { return _region; }
			set { _region = value;}
		}

		/// <summary>
		/// A null assignment is ignored, so a region never loses its source through this setter.
		/// </summary>
		public Window VideoSource
		{
			get { return Region.VideoSource; }
			set 
			{ 
				if (value == null)
					return;
				Region.VideoSource = value; 
			}
		}
			
		public MWPRegionViewModel ()
		{
			// The token is kept in a field so the subscription stays alive for the life of this
			// view model.
			_propertyChangedMessageToken = MvvmCross.Platform.Mvx.Resolve<IMvxMessenger> ().
				Subscribe<MVVM.PropertyChangedMessage> (DoPropertyChangedMessage);
		}

		public CanvasWindowCollection WindowList
		{
			get { return ConfigurationService.Configuration.SelectionState.SelectedCanvas.WindowList; }
		}

		private void DoPropertyChangedMessage( MVVM.PropertyChangedMessage obj)
		{
			// Refreshes every bound property when either the region or its current source changes,
			// so the canvas position, size and z-order stay in step. Region must be set before any
			// message arrives, or this line throws.
			if (obj.Sender == Region || obj.Sender == Region.VideoSource)
				RaiseAllPropertiesChanged ();
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("SelectVideoSource")]
		public void SelectVideoSource (object commandParameter)
		{
			// The command parameter is the target source's Number as text; a non-numeric value
			// throws here.
			int number = Int32.Parse (commandParameter.ToString ());
			// Finds the region currently showing that source. If none matches, exchanger is null
			// and is still passed on.
			Region exchanger = ConfigurationService.Configuration.Regions.
				FirstOrDefault(r => r.VideoSource.Number == number);
			UsageReporting.ReportUsage ("MWP_Dashboard_ExchangeRegion", Region?.FullName + " " + exchanger?.FullName);
			this.DeviceManagerService.ExchangedRegions (this.Region, exchanger);
			// Collapse and clear the highlight after the swap so the tile returns to its resting
			// state.
			this.IsExpanded = false;
			this.IsHighlighted = false;
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("ShowSettings")]
		public void ShowSettings()
		{
			UsageReporting.ReportUsage ("MWP_Dashboard_Region_ShowSettings", Region?.FullName + " " + VideoSource?.FullName);
			Messenger.Publish<ShowSettingsMessage> (new ShowSettingsMessage (this, this.VideoSource, true));
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("Expand")]
		public void Expand()
		{
			UsageReporting.ReportUsage ("MWP_Dashboard_Region_Expand", Region?.FullName + " " + VideoSource?.FullName);
			this.IsExpanded = true;
			this.IsHighlighted = true;
			// Passes false where ShowSettings passes true, so expanding announces the source
			// without opening the full settings.
			Messenger.Publish<ShowSettingsMessage> (new ShowSettingsMessage (this, this.VideoSource, false));
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("Colapse")]
		public void Colapse()
		{
			UsageReporting.ReportUsage ("MWP_Dashboard_Region_Colapse", Region?.FullName + " " + VideoSource?.FullName);
			this.IsHighlighted = false;
			this.IsExpanded = false;
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("MouseEnter")]
		public void MouseEnter()
		{
			this.IsHighlighted = true;
		}

		[MvvmCross.Core.ViewModels.MvxCommand ("MouseLeave")]
		public void MouseLeave()
		{
			// An expanded tile keeps its highlight when the pointer leaves; only Colapse or a swap
			// clears it.
			if (!this.IsExpanded)
				this.IsHighlighted = false;
		}

		/// <summary>
		/// These read the source's canvas values directly; the names Left and Top hold the center
		/// coordinates, not the corner.
		/// </summary>
		public double Left{ get { return VideoSource.CanvasCenterX; } }
		public double Top{ get { return VideoSource.CanvasCenterY; } }
		public double Width{ get { return VideoSource.CanvasWidth; } }
		public double Height{ get { return VideoSource.CanvasHeight; } }
		public int Zorder { get { return VideoSource.Zorder; } }

	}
}

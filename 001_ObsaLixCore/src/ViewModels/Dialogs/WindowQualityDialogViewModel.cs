/*
 * Dialog view model for choosing the quality of a new window: 2048 for EHQ, 1024 for HQ, 0 for
 * preview, and -1 for none. Start must run first: it preselects the highest tier with remaining
 * capacity and, through CanAddWindow, fills the channel count that IsEHQEnabled depends on. The
 * enabled flags and CanAdd come from the configuration's remaining counts and the error message.
 * WindowQualityChanged maps a tier name to its value, and OK or Cancel reports usage and completes
 * the dialog.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Platform;
using MvvmCross.Core.ViewModels;

namespace ObsaLix.Core.ViewModels.Dialogs
{
    public enum WindowQualityDialogButtons
    {
        OK,
        Cancel
    }

    public class WindowQualityDialogViewModel : BaseDialogViewModel<WindowQualityDialogButtons>
    {
        /// <summary>
        /// Sum of the window weights on the selected canvas, filled by CanAddWindow. It stays 0
        /// until Start runs. It is added to and never reset, so a second CanAddWindow call would
        /// double it.
        /// </summary>
        private int _channelCount;
        public string _errorMessage;
        public int _selectedWindowQuality;

        /// <summary>
        /// Limits for each canvas: at most 14 windows and 16 channels of summed weight.
        /// </summary>
        private readonly int MaxWindowsPerCanvas = 14;
        private readonly int MaxChannelCount = 16;
        
        public WindowQualityDialogViewModel()
        {
            Title = "Select Window Quality";

            Settings.AffirmativeButtonText = "Add Window";
            Settings.NegativeButtonText = "Cancel";
        }

        public override void Start()
        {
            // Picks the best tier that still has capacity. For example, with no EHQ left but 3 HQ
            // left it selects 1024; -1 means no tier has any left.
            if (ConfigurationService.Configuration.RemainingEHQWindows > 0)
            {
                SelectedWindowQuality = 2048;
            }
            else if (ConfigurationService.Configuration.RemainingHQWindows > 0)
            {
                SelectedWindowQuality = 1024;
            }
            else if (ConfigurationService.Configuration.RemainingPreviewWindows > 0)
            {
                SelectedWindowQuality = 0;
            }
            else
            {
                SelectedWindowQuality = -1;
            }

            if (!CanAddWindow())
            {
                ErrorMessage = "You cannot add any more Windows to this Video Wall.";
            }
        }

        bool CanAddWindow()
        {
            foreach(var window in ConfigurationService.SelectedCanvas.WindowList)
            {
                _channelCount += window.Weight;
            }

            // Either limit blocks adding. For example, 13 windows of weight 1 make 13 channels and
            // still allow one more window, but a 14th window blocks further adds regardless of
            // weight.
            if (_channelCount >= MaxChannelCount || ConfigurationService.SelectedCanvas.WindowList.Count >= MaxWindowsPerCanvas)
            {
                return false;
            }

            return true;

        }

        public String ErrorMessage
		{
			get
			{
				return _errorMessage;
			}
			set
			{
				_errorMessage = value;
				RaisePropertyChanged(() => ErrorMessage);
			}
		}
			
		public string RemianingEHQWindows
		{
			get
			{
				return String.Format("EHQ ({0} remaining)", ConfigurationService.Configuration.RemainingEHQWindows);
			}
		}
		public string RemianingHQWindows
		{
			get
			{
				return String.Format("HQ ({0} remaining)", ConfigurationService.Configuration.RemainingHQWindows);
			}
		}
		public string RemianingPreviewWindows
		{
			get
			{
				return String.Format("Preview ({0} remaining)", ConfigurationService.Configuration.RemainingPreviewWindows);
			}
		}

		public Boolean IsEHQEnabled
        {
            get
            {
                // EHQ needs two free channels: at 15 of 16 used it is disabled. This getter also
                // clears an EHQ selection to -1 as a side effect.
                if (_channelCount > MaxChannelCount - 2)
				{
                    if (SelectedWindowQuality == 2048)
                    {
                        SelectedWindowQuality = -1;
                    }
                    return false;
                }
                return (ConfigurationService.Configuration.RemainingEHQWindows > 0);
            }
        }

        public Boolean IsHQEnabled
        {
			get
			{
				return (ConfigurationService.Configuration.RemainingHQWindows > 0);
			}
        }

		public Boolean IsPreviewEnabled
        {
			get
			{
				return (ConfigurationService.Configuration.RemainingPreviewWindows > 0);
			}
        }

        public bool CanAdd
        {
            get 
            {
                // An error message disables adding even when some tier still has remaining
                // capacity.
                return (IsEHQEnabled || IsHQEnabled || IsPreviewEnabled) && !HasErrorMessage;
            } 
        }

        public bool HasErrorMessage
        {
			get
			{
				return !String.IsNullOrEmpty(ErrorMessage);
			}
        }

        public int SelectedWindowQuality
		{
			get
			{
				return _selectedWindowQuality;
			}
			set
			{
				_selectedWindowQuality = value;
				RaisePropertyChanged(() => SelectedWindowQuality);
			}
		}

		[MvxCommand("WindowQualityChanged")]
		public void WindowQualityChanged(String obj)
		{
            // An unrecognized name leaves the current selection unchanged.
            if (obj == "EHQ")
            {
                SelectedWindowQuality = 2048;
            }
            else if (obj == "HQ")
            {
                SelectedWindowQuality = 1024;
            }
            else if (obj == "Preview")
            {
                SelectedWindowQuality = 0;
            }
		}

        [MvxCommand("OK")]
        public async Task OKAsync()
        {
            // The reported detail is the numeric quality, for example "Window Quality: 1024".
            UsageReporting.ReportUsage("WindowQualityDialog_Login", String.Format("Window Quality: {0}", SelectedWindowQuality));
            Completed(WindowQualityDialogButtons.OK);
        }

        [MvxCommand("Cancel")]
        public async Task CancelAsync()
        {
            UsageReporting.ReportUsage("WindowQualityDialog_Cancel", "");
            Completed(WindowQualityDialogButtons.Cancel);
        }
    }
}

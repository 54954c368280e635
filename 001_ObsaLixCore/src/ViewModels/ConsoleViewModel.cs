/*
 * Runs the device console page: it shows the console message service's collection, lets a logged
 * line be reused as a command, sends typed commands through the device manager, and exports or
 * clears the log. Messages returns the service's own collection, so trimming and clearing here
 * change that shared buffer.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Services;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;

namespace ObsaLix.Core.ViewModels
{
    public class ConsoleViewModel : BasePageViewModel
    {
        #region Installation

        [MvxInject]
        public IConsoleMessageService ConsoleMessageService { get; set; }

        #endregion

        #region Start (aka OnShow)

        public override void Start()
        {
            // Make sure buffer is not greater than max lines in settings so console is responsive
            ClipMessagesToMaxMessages();

            RaisePropertyChanged(nameof(Messages));
        }

        private void ClipMessagesToMaxMessages()
        {
            if (ConsoleMessageService.Messages.Count > Application.ApplicationSettings.MaxLogMessages)
            {
                // The count is read once into c and the oldest entry at index 0 is removed on each
                // pass, so 1050 messages with a limit of 1000 drop the first 50.
                for (int c = ConsoleMessageService.Messages.Count, i = 0; i < c - (int)Application.ApplicationSettings.MaxLogMessages; i++)
                {
                    ConsoleMessageService.Messages.RemoveAt(0);
                }
            }
        }

        #endregion

        #region Properties

        public bool ShouldAutoScroll { get; set; } = true;

        public ObservableCollection<string> Messages => ConsoleMessageService.Messages;

        private readonly string[] tokens = { " >> ", " << ", " <c ", " >c " };
        /// <summary>
        /// Set to a full sent or received message to set the Command.  Token is added to beginning of command to indicate sent or received
        /// </summary>
        /// <value>The message.</value>
        public string JustCommand
        {
            set
            {
                // Only the text after the first direction token is kept, so "12:00 >> RESET"
                // becomes "RESET"; a line with no token is used whole, and null gives a null
                // Command.
                Command = value?.Split(tokens, 2, StringSplitOptions.RemoveEmptyEntries)?.LastOrDefault();
            }
        }
        private string _command;
        public string Command
        {
            get { return _command; }
            set
            {
                _command = value;
                RaisePropertyChanged(nameof(Command));
            }
        }

        #endregion

        #region Commands
        /// <summary> Save the log to a file. </summary>
        /// <remarks> 10/16/2014. </remarks>
        [MvxCommand("ExportToLog")]
        public async Task ExportToLog()
        {
            UsageReporting.ReportUsage("ConsoleViewModel_ExportToLog");
            string fileName = "ConsoleLog.txt";
            // fileName is passed in as the suggested name and comes back by ref holding the user's
            // choice, which is then saved and reported.
            if (InteractionService.TrySelectSingleFileSave(ref fileName, "", "Select file name to locally save the ObsaLix Console Log.",
                $"{LocalStrings.TextFiles} | *.txt"))
            {
                await ConsoleMessageService.SaveConsoleLogAsync(fileName);
                UsageReporting.ReportUsage("ConsoleViewModel_ExportToLog_Saved", fileName);
            }
        }

        /// <summary> Sends the command. </summary>
        /// <remarks> 10/16/2014. </remarks>
        [MvxCommand("SendCommand")]
        public async Task SendCommand()
        {
            try
            {
                // Null or empty commands are not sent; the finally block clears Command whether
                // the send is skipped, succeeds or throws.
                if (!String.IsNullOrEmpty(Command)) await DeviceManagerService.SendConsoleCommand(Command);
            }
            catch { }
            finally { Command = ""; }
        }

        [MvxCommand("ClearLog")]
        public async Task ClearLog()
        {
            ConsoleMessageService.Messages.Clear();
        }
        #endregion
    }
}

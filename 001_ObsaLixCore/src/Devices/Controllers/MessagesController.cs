/*
 * Reads the device's System.Messages node on each pull and reacts to a window-quality reduction
 * flag. When Window_WDPQ_Reduced is YES in any letter case, CheckMessagesAsync writes Acknowledged
 * back and then throws. OnPullAsync catches that exception and shows a dismissible dialog; any
 * other exception from the check propagates out of the pull.
 */
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels.Dialogs;

using System;
using System.Threading.Tasks;

using MvvmCross.Platform;

namespace ObsaLix.Core.Devices.Controllers
{
    public class MessagesController : PushPullController, IMessagesController
    {
        public override int PullOrder => 50;

        protected override async Task OnPullAsync()
        {
            try
            {
                await CheckMessagesAsync();
            }
            catch (MigrationReducedWindowQualityException)
            {
                // The dialog task is not awaited, so OnPullAsync returns without waiting for the
                // user to dismiss the dialog.
                Mvx.Resolve<IInteractionService>()
                   .ShowMessageDialogAsync("Migration Reduced Window Quality",
                                           "Your device had to adjust the quality of some of the windows\nbased on the available resources.\n\nThe window numbers have not changed but please review each Video Wall.",
                                           MessageDialogOptions.Affirmative,
                                           new DialogSettings { AffirmativeButtonText = "Dismiss" }).Forget();
            }
        }

        public async Task CheckMessagesAsync()
        {
            var messages = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "System.Messages" });

            string wdpq;
            if (messages.TryGetValue("Window_WDPQ_Reduced", out wdpq))
            {
                if (wdpq.ToUpperInvariant() == "YES")
                {
                    // The write path is built from the response's CommandText, so it targets the
                    // node that was just read. The acknowledgement is sent before the exception is
                    // thrown.
                    await MessageProcessor.SendWaitResponseAsync(new WriteMessage { CommandText = $"{messages.CommandText}.Window_WDPQ_Reduced = Acknowledged" });
                    throw new MigrationReducedWindowQualityException();
                }
            }
        }
    }
}

/*
 * Presents a saved IP stream as a media browser entry with edit and remove commands. Editing opens
 * a dialog prefilled with the current name and URL, writes the values back only when the dialog is
 * accepted, then publishes an edit message. Removing asks for confirmation and publishes a remove
 * message, leaving the actual removal to subscribers. Failures in either command are logged under
 * the IPS tag and not rethrown.
 */
using System;
using System.Threading.Tasks;
using ObsaLix.Core.ViewModels.Dialogs.Mediabrowser.MediaProviderViewModels;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform;

namespace ObsaLix.Core.ViewModels.Dialogs.Playlists.MediaBrowser.MediaItemViewModels
{
    public class IPStreamMediaBrowserItemViewModel : MediaBrowserItemViewModelBase<IPStreamItem>
    {
        public override GroupNamesEnum Group => GroupNamesEnum.Saved;
        public override string GroupName => GroupDisplayNames.SavedGroupName;

        [MvxCommand("EditItem")]
        public async Task EditItem()
        {
            try
            {
                // The dialog is created in edit mode, then prefilled with the item's current name
                // and URL before it is shown.
                var settings = ObjectCreator.CreateAndStart<AddEditIPStreamDialogViewModel>(new { isEdit = true });
                settings.Name = Item.Name;
                settings.URL = Item.URL;
                await InteractionService.ShowDialogAsync<AddEditIPStreamDialogButtons>(settings);
                // Only Accepted copies the edited values back; any other result leaves Item
                // unchanged and publishes nothing.
                if (settings.Result == AddEditIPStreamDialogButtons.Accepted)
                {
                    Item.Name = settings.Name;
                    Item.URL = settings.URL;
                    // Item is updated before publishing, so subscribers see the new name and URL.
                    Messenger.Publish(new IPStreamEditMessage(this, Item));
                }
                settings = null;
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.EditItem: {Item.Name} {Item.URL} {e.Message}");
            }
        }

        [MvxCommand("RemoveItem")]
        public async Task RemoveItem()
        {
            try
            {
                UsageReporting.ReportUsage("IPStreamMediaBrowser_RemoveItem", $"{Item.Name} {Item.URL}");

                var settings = new DialogSettings { AffirmativeButtonText = "Remove" };
                if (await InteractionService.ShowMessageDialogAsync("Remove IP Stream", $"Name: {Item.Name}\n\nURL: {Item.URL}\n\nDo you want to remove the IP Stream from the stored list?", MessageDialogOptions.DestructiveAffirmativeAndNegative, settings) == MessageDialogButtons.Affirmative)
                {
                    UsageReporting.ReportUsage("IPStreamMediaBrowser_RemoveItem_Remove", $"{Item.Name} {Item.URL}");

                    // This view model changes no list itself; subscribers to IPStreamRemoveMessage
                    // do the removal.
                    Messenger.Publish(new IPStreamRemoveMessage(this, Item));
                }
                else
                {
                    UsageReporting.ReportUsage("IPStreamMediaBrowser_RemoveItem_Cancel", $"{Item.Name} {Item.URL}");
                }
            }
            catch (Exception e)
            {
                Mvx.TaggedError("IPS", $" {this}.RemoveItem: {Item.Name} {Item.URL} {e.Message}");
            }
        }
    }
}

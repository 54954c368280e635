/*
 * Picks the configuration editor that matches the product variant of the current device
 * configuration, exposes it as Current, and then listens for AVIP network-setting change messages.
 * Start does both before calling the base Start. When such a message arrives, the user is asked
 * whether to save the live configuration now, and on yes the device manager service saves it. The
 * subscription token stored in Start is released when managed resources are disposed.
 */
using System;
using ObsaLix.Core.Devices.Variants;
using ObsaLix.Core.Providers;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Settings.CardConfiguration;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class CardConfigurationViewModel : BaseSettingsPageViewModel
    {
        private MvxSubscriptionToken _aVIPNetworkSettingsChangedMessageToken;

        public override void Start()
        {
            // Variants are tested in this order and only the first match is built. A variant that
            // matches none of the four leaves Current untouched, so it stays null. Every editor is
            // created writable over the same configuration object.
            if (ConfigurationService.Configuration.Variant is C3540ProductVariant)
            {
                Current = ObjectCreator.CreateAndStart<C3540ViewModel> (new { isReadOnly = false, device = ConfigurationService.Configuration });
            }
            else if (ConfigurationService.Configuration.Variant is C3510ProductVariant)
            {
                Current = ObjectCreator.CreateAndStart<C3510ViewModel> (new { isReadOnly = false, device = ConfigurationService.Configuration });
            }
            else if (ConfigurationService.Configuration.Variant is C3503ProductVariant)
            {
                Current = ObjectCreator.CreateAndStart<C3503ViewModel> (new { isReadOnly = false, device = ConfigurationService.Configuration }); 
            }
            else if (ConfigurationService.Configuration.Variant is MWPProductVariant)
            {
                Current = ObjectCreator.CreateAndStart<MWPViewModel> (new { isReadOnly = false, device = ConfigurationService.Configuration });                
            }

            // Holding the token in a field keeps the subscription alive for the page's lifetime
            // and gives OnDisposeManaged what it needs to remove it.
            _aVIPNetworkSettingsChangedMessageToken = Messenger.Subscribe<AVIPNetworkSettingsChangedMessage>(OnAVIPNetworkSettingsChanged);

            base.Start();
        }

        /// <summary>
        /// This is async void because it is a messenger callback with no caller that awaits it. The
        /// save waits for the user's answer, and any answer other than Affirmative leaves the
        /// changes unsaved.
        /// </summary>
        private async void OnAVIPNetworkSettingsChanged(AVIPNetworkSettingsChangedMessage obj)
        {
            var dialogSettings = new DialogSettings
            {
                AffirmativeButtonText = "Yes, save now",
                NegativeButtonText = "No, save later"
            };

            // The title carries the card's full name from the message, so the user can tell which
            // card's network settings changed.
            var result = await InteractionService.ShowMessageDialogAsync(
                $"Save Network Settings [{obj.Card.FullName}]",
                $"You changed your network settings, " +
                $"but your changes aren’t saved yet." +
                $"\n\n" +
                $"If you shut down ObsaLix, you will lose your changes." +
                $"\n" +
                $"When you save, any other changes you’ve made are also saved to your CORIOmaster." +
                $" " +
                $"This includes changes to your video wall." +
                $"\n\n" +
                $"Do you want to save your changes now, or finish your other work and save later?",
                MessageDialogOptions.AffirmativeAndNegative,
                dialogSettings);

            if (result == MessageDialogButtons.Affirmative)
            {
                // This saves the whole live configuration, not only the network settings, which is
                // why the message warns that other changes are saved as well.
                await DeviceManagerService.SaveLiveConfig();
            }
        }

        /// <summary>
        /// Current holds the editor shown on the page. Each assignment is reported to usage
        /// tracking with the editor's Name, or null when cleared, and then raises change
        /// notification so bound views switch editors.
        /// </summary>
        public IConfigurationViewModel Current
        {
            get
            {
                return _current;
            }
            set
            {
                UsageReporting.ReportUsage("ConfigurationEditor_ModelChanged", value?.Name);

                _current = value;

                RaisePropertyChanged(nameof(Current));
            }
        }
        private IConfigurationViewModel _current;

        /// <summary>
        /// Removes the messenger subscription made in Start before the base class disposes its own
        /// resources.
        /// </summary>
        protected override void OnDisposeManaged()
        {
            Messenger.Unsubscribe<AVIPNetworkSettingsChangedMessage>(_aVIPNetworkSettingsChangedMessageToken);

            base.OnDisposeManaged();
        }
    }
}

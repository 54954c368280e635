/*
 * Wraps one Slot of a configuration being edited. Card reads and writes Slot.Card and announces
 * each change with SlotCardChangedMesssage. HasError flags a card whose category falls outside
 * AllowedCardCategories. For a new configuration, Start builds one candidate card of every
 * eligible Card type by reflection and swaps the slot's card for the candidate of the same type.
 * That keeps the slot's card among SupportedCards. Commands open the AVIP card settings dialog and
 * the playlist dialog for a Media4K input. Module status updates are subscribed on Start and
 * released on dispose.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Threading.Tasks;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;
using MvvmCross.Core.ViewModels;
using MvvmCross.Platform.IoC;
using ObsaLix.Core.ViewModels.Settings.CardConfiguration;
using ObsaLix.Core.ViewModels.Dialogs;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.ViewModels.ConfigurationEditor
{
    public class SlotViewModel : BaseViewModel
    {
        private ObservableCollection<Card> _supportedCards = new ObservableCollection<Card>();
        private AllowedCardCategory _allowedCardTypes;
        private MvxSubscriptionToken _moduleStatusUpdateMessageToken;

        public bool IsNewConfig { get; set; } = true;
        public bool ExcludedFromRules { get; set; }

        public int Number { get { return Slot.Number; } }

        public Card Card
        {
            get { return Slot.Card; }
            set
            {
                Slot.Card = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => HasError);
                // Published only when a messenger is present. This setter also runs from Start.
                Messenger?.Publish(new SlotCardChangedMesssage(this, Card));
            }
        }
        /// <summary>
        /// AllowedCardCategory.None means no restriction, so there is never an error. Otherwise
        /// there is an error only when the card's category shares no flag with the allowed ones.
        /// </summary>
        public bool HasError { get { return AllowedCardCategories != AllowedCardCategory.None && (AllowedCardCategories & Card.AllowedCardCategory) == AllowedCardCategory.None; } }

        /// <summary>
        /// Refreshed by OnModuleStatusChanged when a status update names this slot's card.
        /// </summary>
        public bool ModuleHasError { get { return Card.ModuleHasError; } }

        public Slot Slot { get; set; }

        public AllowedCardCategory AllowedCardCategories
        {
            get { return _allowedCardTypes; }
            set
            {
                _allowedCardTypes = value;
                RaisePropertyChanged();
                RaisePropertyChanged(() => HasError);
            }
        }
        public ObservableCollection<Card> SupportedCards
        {
            get { return _supportedCards; }
            set
            {
                _supportedCards = value;
                RaisePropertyChanged();
            }
        }

        [MvxCommand("ConfigureCard")]
        public async Task ConfigureCard()
        {
            var avipCardSettingsViewModel =
                ObjectCreator.CreateAndStart<AvipCardSettingsViewModel>(new { Card });
            await InteractionService.ShowDialogAsync(avipCardSettingsViewModel);
        }

        [MvxCommand("ManagePlayer", "CanManagePlayer")]
        public async Task ManagePlayer(object channelNummber)
        {
            // The parameter goes through ToString and int.Parse, so a string or a number both
            // work. Non-numeric text throws FormatException.
            int number = int.Parse(channelNummber.ToString());
            // inputConnector is null when no connector has that number or that connector is not a
            // Media4KInputConnector.
            Media4KInputConnector inputConnector = Card.GetConnectors().FirstOrDefault(i => i.Number == number) as Media4KInputConnector;
            var playlistsSettingsViewModel = ObjectCreator.CreateAndStart<ManagePlaylistsDialogViewModel>(new { Channel = inputConnector });
            await InteractionService.ShowDialogAsync(playlistsSettingsViewModel);
        }

        /// <summary>
        /// Gates the ManagePlayer command, as named in its MvxCommand attribute.
        /// </summary>
        public bool CanManagePlayer => DeviceManagerService.DeviceContext.CanManagePlaylists;

        public override void Start()
        {
            if (IsNewConfig)
            {
                var cards = GetType().GetTypeInfo().Assembly.CreatableTypes().Inherits<OutputCard>();

                var incards = GetType().GetTypeInfo().Assembly.CreatableTypes().Inherits<InputCard>();
                var nc = GetType().GetTypeInfo().Assembly.CreatableTypes().OfType<NoCard>();
                // Keeps creatable types deriving from Card, except NullCard and any IVirtualCard.
                // Ordering descending on the bool puts NoCard first, and the rest follow
                // alphabetically by type name.
                var types = GetType().GetTypeInfo().Assembly.CreatableTypes()
                    .Inherits<Card>()
                    .Except(new[] {typeof (NullCard)})
                    .DoesNotImplement<IVirtualCard>()
                    .OrderByDescending(c => c == typeof (NoCard))
                    .ThenBy(c => c.Name);

                foreach (var type in types)
                {
                    // Every candidate is built against this slot and its configuration.
                    var card = ObjectCreator.Create(type, new { Slot.Configuration, Slot }) as Card;
                    SupportedCards.Add((Card)card);
                }
                // A candidate of the current card's runtime type must exist, otherwise First
                // throws. Going through the Card setter replaces the slot's card, refreshes
                // HasError and publishes the change.
                Card = SupportedCards.First(c => c.GetType() == Card.GetType());
            }

            // Subscribed whether or not IsNewConfig is set.
            _moduleStatusUpdateMessageToken = Messenger.Subscribe<ModuleStatusUpdateMessage>(OnModuleStatusChanged);
        }

        private void OnModuleStatusChanged(ModuleStatusUpdateMessage obj)
        {
            // Only updates for the card currently in this slot raise ModuleHasError.
            if (obj.Card == Card)
                RaisePropertyChanged(() => ModuleHasError);
        }

        protected override void OnDisposeManaged()
        {
            base.OnDisposeManaged();
            Messenger.Unsubscribe<ModuleStatusUpdateMessage>(_moduleStatusUpdateMessageToken);
        }
    }
}

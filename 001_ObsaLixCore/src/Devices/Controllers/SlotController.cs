/*
 * Keeps a device's model of slots, cards and connectors in step with the device through a
 * request/response message channel. A pull clears the slot list, reads the slot names, builds each
 * slot with a placeholder card and then replaces that card with one created from the reported card
 * type, adding its card data. Connectors are read last: the input connectors of every slot, then
 * all output connectors. After a pull, cards with errors or over-temperature alerts are announced
 * through the messenger. A push writes every connector of every slot's card back to the device,
 * one awaited request at a time.
 */
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Devices.Events;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Cards;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ObsaLix.Core.Devices.Controllers
{
    public class SlotController : PushPullController, ISlotController
    {
        /// <summary>
        /// One factory instance serves every card created from a reported card type.
        /// </summary>
        private readonly CardFactory _cardFactory = new CardFactory();

        public override int PullOrder { get { return 500; } }

        public override int PushOrder { get { return 500; } }

        protected override async Task OnPullAsync()
        {
            await GetAsync();
        }

        protected async override Task OnAfterPullAsync()
        {
            // Both checks read the slots and card data that the pull has just rebuilt, so they
            // only make sense after OnPullAsync has completed.
            await CheckModuleStatusAsync();
            await CheckModuleAlertsAsync();
        }

        protected override async Task OnPushAsync()
        {
            await PutAsync();
        }

        public async Task PutAsync()
        {
            foreach (var slot in Device.Configuration.Slots)
            {
                await PutAsync(slot);
            }
        }

        public async Task PushConnectorAsync(Connector connector)
        {
            //suspend undo capturing & restore at the end
            using (var undoSuspender = new SuspendUndoCapturing(this.Device.Configuration))
            {
                await PutConnector(connector);
                // Runs only after the write succeeds, so a failed write leaves the connector's
                // changes pending.
                connector.AcceptChanges();
            }
        }

        public async Task GetAsync()
        {
            // Read Slots
            Device.Configuration.Slots.Clear();
            // Each response line that the device maps to a "Slot" item number yields one slot, and
            // other lines are ignored; lines giving Slot 1 and Slot 3 produce slots numbered 1 and
            // 3.
            var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = "Slots" });
            foreach (var ci in response.Response)
                if (Device.TryGetItemNumber(ci, "Slot", out int n))
                    Device.Configuration.Slots.Add(await GetAsync(n));

            foreach (var slot in Device.Configuration.Slots)
                await GetConnectorsForCardAsync<InputConnector>(slot.Card);
            foreach (var slot in Device.Configuration.Slots)
                await GetConnectorsForCardAsync<OutputConnector>(slot.Card);
        }

        public async Task<Slot> GetAsync(int number)
        {
            // The NoCard placeholder means a slot whose response has no Cardtype still holds a
            // card object instead of null.
            var result = ModelBuilder.Create<Slot>(new { Device.Configuration, number, card = new NoCard() });
            await GetCardForSlotAsync(result);
            return result;
        }

        public async Task UpdateAsync(Slot slot)
        {
            // Passing true deserialises into the slot's existing card instead of creating a new
            // one, and then connectors of every type are re-read.
            await RetrieveSlotAsync(slot, true);
            await GetConnectorsForCardAsync<Connector>(slot.Card);
        }
        public async Task GetCardForSlotAsync(Slot slot)
        {
            await RetrieveSlotAsync(slot, false);
        }

        private async Task RetrieveSlotAsync(Slot slot, bool useExistingCard = false)
        {
            var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = slot.FullName });
            // Without a Cardtype, the slot is left unchanged and no card data is requested.
            if (response.TryGetValue("Cardtype", out var ct))
            {
                var card = useExistingCard ? slot.Card : _cardFactory.Create(ModelBuilder, ct, new { Device.Configuration });
                var xCard = Device.MakeXElement("Card", response);
                card.Deserialise(xCard, Device);
                slot.Card = card;
                // The Media4K controller is optional. When it is absent, a completed task is
                // awaited instead, and the `as` cast passes null for any other card type.
                await (Device.Controllers.Get<IMedia4KInputCardController>()?.GetSettingsAsync(card as Media4KInputCard) ?? Task.FromResult(0));
                await GetCardDataForCardAsync(card);
            }
        }

        public async Task GetCardDataForCardAsync(Card card)
        {
            var response = await this.MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = card.FullName + ".Carddata" });
            // An empty Carddata response leaves the slot's previous Carddata, which may be null,
            // in place.
            if (response.Response.Count() > 0)
            {
                var xCarddata = Device.MakeXElement("Carddata", response);
                // A fresh Carddata object replaces the old one on each read.
                card.Slot.Carddata = ModelBuilder.Create<Carddata>(new { card });
                card.Slot.Carddata.Deserialise(xCarddata, Device);
            }
        }

        public async Task GetConnectorsForCardAsync<CType>(Card card) where CType : Connector
        {
            foreach (var connector in card.GetConnectors().OfType<CType>())
            {
                var response = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = connector.FullName });
                var xConnector = Device.MakeXElement("Connector", response);
                // Sub-properties are added to the element before Deserialise, so the connector
                // sees them as child elements.
                await GetConnectorSubPropertiesForCard(connector, response, xConnector);
                await (Device.Controllers.Get<IMedia4KInputCardController>()?.GetConnectorResolutionsAsync(connector as Media4KInputConnector) ?? Task.FromResult(0));
                connector.Deserialise(xConnector, Device, Device.Configuration);
            }
        }

        private async Task GetConnectorSubPropertiesForCard(Connector connector, IMessage message, XElement parent)
        {
            // A line containing the "<...>" marker has no inline value; that property is read with
            // its own request and appended as a child element.
            foreach (var l in message.Response.Where(l => l.Contains("<...>")))
            {
                if (l.TryExtractPropertyValue(out var pName, out var value)) //value not quitted so don't care value
                {
                    var propertyMessage = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = connector.FullName + "." + pName });
                    var xl = Device.MakeXElement(pName, propertyMessage);
                    parent.Add(xl);
                }
            }
        }

        public Task PutAsync(Slot item)
        {
            return PutCardAsync(item.Card);
        }

        public async Task PutCardAsync(Card item)
        {
            foreach (var connector in item.GetConnectors())
            {
                await PutConnector(connector);
            }
        }

        public async Task PutConnector(Connector item)
        {
            await Device.PutObject(item, xItem =>
            {
                //quote variables in equipments property
                var xEquipment = xItem.Attribute("Equipment");
                // Only the Equipment attribute is quoted; connectors without it are written
                // unchanged.
                if (xEquipment != null)
                {
                    var qsConv = new QuoteStringTypeConverter();
                    xEquipment.Value = qsConv.ConvertFrom(xEquipment.Value);
                }
            });
        }

        public async Task RebootModule(Card card)
        {
            // Sent as a command rather than a read; the response is awaited but not inspected.
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = card.FullName + ".Update.Reboot()" });
        }

        public async Task CheckModuleStatusAsync()
        {
            foreach (var slot in Device.Configuration.Slots)
            {
                if (slot.Card.ModuleHasError)
                {
                    // The current status is passed as both the old and the new status.
                    Messenger?.Publish(new ModuleStatusUpdateMessage(this, slot.Card, slot.Card.Status, slot.Card.Status));
                }
            }
        }

        public async Task CheckModuleAlertsAsync()
        {
            foreach (var slot in Device.Configuration.Slots)
            {
                // Slots without card data are skipped, so only cards whose alerts include the
                // OverTemperature flag raise a message.
                if (slot.Carddata != null &&
                    slot.Carddata.Alerts.HasFlag(ModuleHealthAlerts.OverTemperature))
                {
                    Messenger?.Publish(new ModuleCoreTemperatureAlertMessage(this, slot.Card));
                }
            }
        }
    }
}

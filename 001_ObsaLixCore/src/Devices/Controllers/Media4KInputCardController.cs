/*
 * Reads and writes the settings of a Media4K input card by sending text commands through
 * MessageProcessor and awaiting each reply. Read replies go through Device.MakeXElement to become
 * XML elements, which are then deserialised into the card's model objects. For storage, the Name
 * and RootPath attributes are run through QuoteStringTypeConverter before deserialising.
 * GetSettingsAsync queries network, storage and then the current operation in sequence, awaiting
 * each step before starting the next. Connector resolutions are matched by name against the
 * device's configured resolution resources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Messaging.Messages;
using ObsaLix.Core.Model;
using ObsaLix.Core.Extensions;
using System.Threading.Tasks;



namespace ObsaLix.Core.Devices.Controllers
{
    public class Media4KInputCardController : ControllerBase, IMedia4KInputCardController, IMedia4KController
    {
        public FileSystemOperation CurrentFileSystemOperation { get; set; }

        public Dictionary<string, ControllerState> ControllerStates { get; } = new Dictionary<string, ControllerState>();

        public async Task RestartEthernetAsync(Media4KInputCard card)
        {
            await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = card.FullName + ".Networking.RestartEthernet()" });
        }


        public async Task GetSettingsAsync(Media4KInputCard card)
        {
            // The pattern test is false for a null card, so a null argument sends no commands at
            // all.
            if (card is Media4KInputCard)
            {
                await GetNetworkSettingsAsync(card);
                await GetStorageSettingsAsync(card);
                await UpdateModuleOperationAsync(card);
            }
        }

        public async Task UpdateModuleOperationAsync(Card card)
        {
            var msgResponse = await MessageProcessor.SendWaitResponseAsync(new CommandMessage { CommandText = card.FullName + ".CurrentOperation()" });
            // Only the first reply line is kept; an empty reply sets CurrentOperation to null.
            card.CurrentOperation = msgResponse.Response.FirstOrDefault();
        }

        public async Task GetNetworkSettingsAsync(Media4KInputCard card)
        {
            var networkResponse = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = card.FullName + ".Networking" });
            // The element name is built from the card's runtime type name, not from its FullName
            // path.
            var networkElement = Device.MakeXElement(card.GetType().Name + ".Networking", networkResponse);

            var dhcpResponse = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = card.FullName + ".Networking.DHCP" });
            var dhcpElement = Device.MakeXElement(card.GetType().Name + ".Networking.DHCP", dhcpResponse);

            // Both replies are fetched before either is deserialised, and the DHCP settings are
            // filled from their own read rather than from the Networking element.
            card.AvipEthernetSettings.Deserialise(networkElement, Device);
            card.AvipEthernetSettings.AvipDhcpSettings.Deserialise(dhcpElement, Device);
        }

        public async Task GetStorageSettingsAsync(Media4KInputCard card)
        {
            await GetUSBStorageSettingsAsync(card);
            await GetInternalStorageSettingsAsync(card);
        }

        async Task GetUSBStorageSettingsAsync(Media4KInputCard card)
        {
            var usbResponse = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = card.Storage.USB.FullName });
            var usbElement = Device.MakeXElement("USB", usbResponse);
            var quoteStringConverter = new QuoteStringTypeConverter();

            // A missing attribute is left absent and is not converted; a present one has its value
            // replaced in place, so Deserialise sees the converted text.
            var usbNameAttribute = usbElement.Attribute("Name");

            if (usbNameAttribute != null)
            {
                usbNameAttribute.Value = (string)quoteStringConverter.ConvertTo(usbNameAttribute.Value);
            }

            var usbRootPathAttribute = usbElement.Attribute("RootPath");

            if (usbRootPathAttribute != null)
            {
                usbRootPathAttribute.Value = (string)quoteStringConverter.ConvertTo(usbRootPathAttribute.Value);
            }

            card.Storage.USB.Deserialise(usbElement, Device);
        }

        public async Task GetInternalStorageSettingsAsync(Media4KInputCard card)
        {
            var localResponse = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = card.Storage.Internal.FullName });
            var localElement = Device.MakeXElement("Local", localResponse);
            var quoteStringConverter = new QuoteStringTypeConverter();

            // Only RootPath is converted here; unlike the USB path, Name is passed to Deserialise
            // unchanged.
            var localRootPathAttribute = localElement.Attribute("RootPath");

            if (localRootPathAttribute != null)
            {
                localRootPathAttribute.Value = (string)quoteStringConverter.ConvertTo(localRootPathAttribute.Value);
            }  
            card.Storage.Internal.Deserialise(localElement, Device);

        }

        public async Task GetConnectorResolutionsAsync(Media4KInputConnector connector)
        {
            if (null != connector)
            {
                var rslt = await MessageProcessor.SendWaitResponseAsync(new ReadMessage { CommandText = connector.FullName + ".ActiveQueue.ListResolutions()" }, true, true);
                // An empty reply leaves the connector's existing Resolutions untouched.
                if (rslt.Response.Count > 0)
                {
                    var resolutionList = new ObservableNotifiableCollection<Resolution>();
                    foreach (var res in rslt.Response)
                    {
                        try
                        {
                            // Matching ignores case through ToUpperInvariant, so a reply of "abc"
                            // matches a resource named "ABC". When nothing matches, First throws,
                            // the empty catch swallows it, and that entry is dropped.
                            resolutionList.Add(Device.Configuration.Resources.Resolutions.First(r => r.Name.ToUpperInvariant() == res.ToUpperInvariant()));
                        }
                        catch { }
                    }
                    // The whole collection is replaced rather than merged, so resolutions missing
                    // from this reply disappear.
                    connector.Resolutions = resolutionList;
                }
            }
        }

        public async Task PutNetworkSettingsAsync(AvipEthernetSettings networkSettings)
        {
            // The settings object is written through Device.PutObject and nothing is read back
            // afterwards.
            await Device.PutObject(networkSettings);
        }
    }
}

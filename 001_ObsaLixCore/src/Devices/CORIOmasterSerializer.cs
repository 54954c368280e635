using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Devices.Scoping;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Helpers;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.MVVM;
using ObsaLix.Core.Providers;
using MvvmCross.Platform;

namespace ObsaLix.Core.Devices
{
    /// <summary>
    /// Produces Xml files that conform to the configuration file format spec.
    /// </summary>
    public class CORIOmasterSerializer : MvxModel, ISerializeManager
    {
        #region Inner class definitions

        /// <summary>
        /// Holds the header of the Xml document
        /// </summary>
        public class CORIOmasterHeader
        {
            /// <summary>
            /// When the head was created
            /// </summary>
            public DateTime Created;
            
            /// <summary>
            /// Who manufactured the device, default value is PELBETO
            /// </summary>
            public string Manufacturer = "PELBETO";
            
            /// <summary>
            /// Descriptor of the head to enusre we are loading a configuration file
            /// </summary>
            public string Descriptor = "CONFIGURATION";

            /// <summary>
            /// Version of the file format, 2.0 onwards can only be loaded in firmware 2.0 onwards
            /// </summary>
            public Version FileFormatVersion = new Version(3, 0);
            
            /// <summary>
            /// The firmware version that the device defintion was generated with
            /// </summary>
            public Version SoftwareVersionUsed = new Version(0, 0);
        }
        #endregion

        private SerializerStatus _status;

        private CORIOmasterHeader _header = new CORIOmasterHeader();

        /// <summary>
        /// Initialises a new instance of a CORIOmasterSerializer
        /// </summary>
        public CORIOmasterSerializer(IDateTimeProvider dateTimeProvider)
        {
            DateTimeProvider = dateTimeProvider;
        }

        /// <summary>
        /// Gets or sets the CORIOmasterHeader that holds the information about the Configuration file.
        /// </summary>
        /// <value>
        /// The CORIOmasterHeader.
        /// </value>
        public CORIOmasterHeader Header
        {
            get { return _header; }
            set { Set(ref _header, value); }
        }

        /// <summary>Gets the current status of the serializer.</summary>
        public SerializerStatus Status
        {
            get { return _status; }
            set { Set(ref _status, value); }
        }

        /// <summary>
        /// Where to get the time from, defaults to using the device current time but can be overwritten for 
        /// unit testing.
        /// </summary>
        /// <value>
        /// The date time provider.
        /// </value>
        public IDateTimeProvider DateTimeProvider { get; set; }

        /// <summary>
        /// What is the supported file format version
        /// </summary>
        public Version SupportedFileFormatVersion { get; set; } = new Version("3.0");
        
        #region Identify

        /// <summary>
        /// Identifies the model number of an Xml document for a proper CORIOmaster instance
        /// </summary>
        /// <param name="cs">Stream for the Xml document to identify</param>
        public async Task<string> IdentifyAsync(Stream cs, CancellationToken ct)
        {
            Status = SerializerStatus.Identify;

            try
            {
                var xmldocument = XDocument.Load(cs);

                // return the cs position back to the start
                cs.Position = 0;

                var xDevice = xmldocument.FirstNode as XElement;
                // Assumes the first node of the document is the root device element and that
                // SystemSettings exists; either missing gives a NullReferenceException, not the
                // InvalidOperationException below.
                var xSystemSettings = xDevice.Element(xDevice.PrefixWithParentNodeName("SystemSettings"));
                var xModel = xSystemSettings.Attribute("Model_Number");
                if (xModel == null)
                    throw new InvalidOperationException("Invalid or missing model number!");

                Status = SerializerStatus.Ready;
                return xModel.Value;
            }
            catch (Exception)
            {
                Status = SerializerStatus.Error;
                throw;
            }


        }

        #endregion

        #region Check

        /// <summary>
        /// Performs a sanity check on the document to 
        /// </summary>
        /// <param name="cs"></param>
        /// <exception cref="InvalidOperationException"></exception>
        public async Task<bool?> CheckAsync(Stream cs, CancellationToken ct)
        {
            Status = SerializerStatus.Checking;

            try
            {
                XDocument xmldocument = XDocument.Load(cs);
                var xDevice = xmldocument.FirstNode as XElement;

                // A null result means the file carries no checksum; that is let through, and only
                // a definite mismatch is rejected.
                var verifySum = VerifySignedXmlChecksum(xDevice);
                if(verifySum == false)
                    throw new InvalidOperationException("Invalid Checksum");

                ValidateHeader(xDevice);

 
                Status = SerializerStatus.Ready;
                return verifySum;
            }
            catch (Exception e)
            {
                Status = SerializerStatus.Error;
                throw e;
            }
        }

        /// <summary> Checks the signed XML checksum as signed by the DALTALIN master </summary>
        /// <returns>Null if file has no checksum to verify, false for wrong sum or true if valid.</returns>
        public bool? VerifySignedXmlChecksum(XElement xDevice)
        {
            var stream = new CRC16Stream();
            var checksum = xDevice.Attribute("Checksum");

            if (checksum == null)
            {
                Mvx.TaggedWarning("cms", "Checksum is missing so will not be able to check file integrity!");
                return null;
            }

            // The checksum covers the element without its own Checksum attribute, so it is taken
            // off before hashing and put back after; the element is left with Checksum as its last
            // attribute.
            checksum.Remove();
            xDevice.Save(stream);
            xDevice.Add(checksum);

            // The stored value is compared as text against the decimal string of the computed CRC,
            // which matches how SignXmlWithChecksum writes it.
            return checksum.Value == stream.Checksum.ToString();
        }

        /// <summary>Validates the header attributes of the XML Configuration file.
        /// Throws invalid operation exception if not valid files.</summary>
        /// <exception cref="InvalidOperationException"></exception>
        private void ValidateHeader(XElement xDevice)
        {
            var xHeader = xDevice.Element(xDevice.PrefixWithParentNodeName("Header"));

            // Rejects only when both Manufacturer and Descriptor are wrong; a file with either one
            // matching passes this test.
            if (xHeader?.Attribute("Manufacturer")?.Value != "PELBETO" &&
                xHeader?.Attribute("Descriptor")?.Value != "CONFIGURATION")
            {
                throw new InvalidOperationException("Invalid or unknown file format!");
            }

            // The parsed version must equal SupportedFileFormatVersion exactly, so 3.0 is accepted
            // but 3.1 and 2.0 are both rejected.
            if (Version.Parse(xHeader?.Attribute("FileFormatVersion").Value ?? "0") != SupportedFileFormatVersion)
                throw new InvalidOperationException("Unknown Export file format!");
        }

        #endregion

        #region Save

        /// <summary>Serializes the CORIOmaster into an Xml string on cs</summary>
        /// <param name="device">The CORIOmaster instance to serialize.</param>
        /// <param name="cs">Any stream</param>
        /// <param name="ct"></param>
        /// <returns></returns>
        public Task SaveAsync(CORIOmaster device, Stream cs, CancellationToken ct)
        {
            return Task.Run(() =>
            {
            // This runs on a pool thread, so Status change notifications are raised from that
            // thread.
            Status = SerializerStatus.Saving;

            var xmldocument = new XDocument();

            // the root nothing more but the CORIOmaster instance
            var xDevice = new XElement(device.RootName);
            xmldocument.Add(xDevice);
            xDevice.Add(new XAttribute("Name",device.Name));

            try
            {

                SaveHeader(device, xDevice, ct);
                SaveSystemSettings(device, xDevice, ct);
                SaveSecuritySettings(device, xDevice, ct);
                SaveEthernetSettings(device, xDevice, ct);
                SaveTimeSettings(device, xDevice, ct);
                SaveResources(device, xDevice, ct);
                SaveSlots(device, xDevice, ct);
                SaveLayouts(device, xDevice, ct);
                SaveCanvases(device, xDevice, ct);
                SaveWindows(device, xDevice, ct);
                SaveRegions(device, xDevice, ct);
                SaveStoryboards(device, xDevice, ct);
                SaveFrontPanel(device, xDevice, ct);

                // Signing must run after every section is added and before the document is
                // written, because the checksum covers the whole root element; anything added
                // afterwards would make the file fail verification.
                SignXmlWithChecksum(device, xDevice, ct);

                xmldocument.Save(cs);
            }
            catch (OperationCanceledException)
            {
                Status = SerializerStatus.Canceled;
                throw;
            }
            catch (Exception)
            {
                Status = SerializerStatus.Error;
                throw;
            }

            Status = SerializerStatus.Completed;
            });

        }

        /// <summary>
        /// Signes the Xml file by calculating a 16bit checksum and appending that as attribute onto the root
        /// </summary>
        /// <param name="device"></param>
        /// <param name="xDevice"></param>
        /// <param name="ct"></param>
        public void SignXmlWithChecksum(CORIOmaster device, XElement xDevice, CancellationToken ct)
        {
            // The CRC is computed over the root element as it stands, with no Checksum attribute
            // yet, which is the same form VerifySignedXmlChecksum rebuilds before hashing.
            var stream = new CRC16Stream();
            xDevice.Save(stream);
            // The checksum is appended as the last attribute on the root; verification removes it
            // by name, so its position does not affect the result.
            xDevice.Add(new XAttribute("Checksum", stream.Checksum));
        }

        /// <summary>Saves the header.</summary>
        /// <param name="device">The device.</param>
        /// <param name="xParent">The x parent.</param>
        /// <param name="ct"></param>
        private void SaveHeader(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            // The creation time is the provider's current time in UTC, so a test provider gives a
            // fixed value in the header.
            Header.Created = DateTimeProvider.Now.ToUniversalTime();

            // create a header xml element
            var xHeader = new XElement(xParent.PrefixWithParentNodeName("Header"));
            xParent.Add(xHeader);
            xHeader.Add(new XAttribute("Manufacturer", Header.Manufacturer));
            xHeader.Add(new XAttribute("Descriptor", Header.Descriptor));
            xHeader.Add(new XAttribute("FileFormatVersion", Header.FileFormatVersion));
            xHeader.Add(new XAttribute("Created", Header.Created.ToUniversalTime()));
            xHeader.Add(new XAttribute("SoftwareVersionUsed", Header.SoftwareVersionUsed));
        }

        private void SaveSystemSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSystemSettings = new XElement(xParent.PrefixWithParentNodeName("SystemSettings"));
            xParent.Add(xSystemSettings);

            device.SystemSettings.Serialise(xSystemSettings, this);
        }

        private void SaveSecuritySettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSecSettings = new XElement(xParent.PrefixWithParentNodeName("Security"));
            xParent.Add(xSecSettings);

            device.Security.Serialise(xSecSettings,this);
        }

        private void SaveEthernetSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xEthernet = new XElement(xParent.PrefixWithParentNodeName("EthernetSettings"));
            xParent.Add(xEthernet);

            var xDhcp = new XElement(xEthernet.PrefixWithParentNodeName("DHCP"));
            xEthernet.Add(xDhcp);

            device.EthernetSettings.Serialise(xEthernet, this);
            device.EthernetSettings.DHCPSettings.Serialise(xDhcp, this);
        }

        private void SaveTimeSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            // The TimeSettings element is only written when an RTC is present, so LoadTimeSettings
            // has to allow it to be absent.
            if (device.TimeSettings.IsRtcPresent)
            {
                var xTimeSettings = new XElement(xParent.PrefixWithParentNodeName("TimeSettings"));
                xParent.Add(xTimeSettings);

                var xNtp = new XElement(xTimeSettings.PrefixWithParentNodeName("NTP"));
                xTimeSettings.Add(xNtp);

                device.TimeSettings.Serialise(xTimeSettings, this);
                device.TimeSettings.NtpSettings.Serialise(xNtp, this);
            }
        }

        private void SaveResources(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xResources = new XElement(xParent.PrefixWithParentNodeName("Resources"));
            xParent.Add(xResources);
            device.Resources.Serialise(xResources, this);
        }

        private void SaveSlots(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSlots = new XElement(xParent.PrefixWithParentNodeName("Slots"));
            xParent.Add(xSlots);

            foreach (var slot in device.Slots)
            {
                // in case the user wants to cancel.. suppose to be fast
                ct.ThrowIfCancellationRequested();

                // Each slot element is named after the slot's runtime type name, not a fixed name
                // like the other collections.
                var xSlot = new XElement(slot.GetType().Name);
                xSlots.Add(xSlot);

                slot.Serialise(xSlot, this);
            }
        }

        private void SaveCanvases(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xCanvases = new XElement(xParent.PrefixWithParentNodeName("Canvases"));
            xParent.Add(xCanvases);

            foreach (var canvas in device.Canvases)
            {
                ct.ThrowIfCancellationRequested();

                var xcanvas = new XElement(nameof(Canvas));
                // Canvas derives from Layout so explicit call ensures Scalers caught.
                canvas.Serialise(xcanvas, this);
                xCanvases.Add(xcanvas);
            }
        }

        private void SaveLayouts(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xLayouts = new XElement(xParent.PrefixWithParentNodeName("Layouts"));
            xParent.Add(xLayouts);

            foreach (var layout in device.Layouts)
            {
                ct.ThrowIfCancellationRequested();

                var xlayout = new XElement(nameof(Layout));
                layout.Serialise(xlayout, this);
                xLayouts.Add(xlayout);
            }
        }

        private void SaveWindows(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xWindows = new XElement(xParent.PrefixWithParentNodeName("Windows"));
            xParent.Add(xWindows);

            foreach (var window in device.Windows)
            {
                ct.ThrowIfCancellationRequested();

                var xWindow = new XElement(nameof(Window));
                window.Serialise(xWindow, this);
                xWindows.Add(xWindow);
            }
        }

        private void SaveRegions(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xRegions = new XElement(xParent.PrefixWithParentNodeName("Regions"));

            foreach (var region in device.Regions)
            {
                ct.ThrowIfCancellationRequested();

                // A region element is only attached when it has at least one child, so a device
                // with no regions writes no Regions element at all.
                var xRegion = new XElement(nameof(Region));
                region.Serialise(xRegion, this);
                xRegions.Add(xRegion);
            }

            // attach the element only if there is anything saved, this will reset the regions 
            // upon loading as there will be no regions element
            if (xRegions.Elements().Any())
            {
                xParent.Add(xRegions);
            }
        }

        private void SaveStoryboards(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xStoryboards = new XElement(xParent.PrefixWithParentNodeName("Storyboards"));
            xParent.Add(xStoryboards);

            foreach (var storyboard in device.Storyboards)
            {
                ct.ThrowIfCancellationRequested();

                var xStoryboard = new XElement(nameof(Storyboard));
                storyboard.Serialise(xStoryboard, this);
                xStoryboards.Add(xStoryboard);
            }
        }

        private void SaveFrontPanel(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            // Front panel settings are only written when the system settings report a front panel;
            // on load, a missing element leaves a freshly created, empty front panel.
            if (device.SystemSettings.HasFrontPanel)
            {
                var xFrontPanels = new XElement(xParent.PrefixWithParentNodeName("FrontPanel"));
                xParent.Add(xFrontPanels);

                device.FrontPanel.Serialise(xFrontPanels, this);

                // now the buttons and hotplug slot
                var xButtons = new XElement(xFrontPanels.PrefixWithParentNodeName("Buttons"));
                xFrontPanels.Add(xButtons);

                foreach (var button in device.FrontPanel.Buttons)
                {
                    var xButton = new XElement("Button");
                    xButtons.Add(xButton);

                    button.Serialise(xButton, this);
                }
            }
        }
        #endregion

        #region Load

        /// <summary>Deserialises the Xml on cs to instance device.</summary>
        /// <param name="device">The device.</param>
        /// <param name="cs">The cs.</param>
        /// <param name="ct">The ct.</param>
        public async Task LoadAsync(CORIOmaster device, Stream cs,CancellationToken ct)
        {
            await Task.Run(() =>
            {
                // in case something else tries to talk to the device while we are loading the definition
                using (new SuspendUndoCapturing(device))
                {
                    Status = SerializerStatus.Checking;
                    // Parsing and reading the Name attribute run before the try, so a malformed
                    // file or missing Name throws without setting Status to Error or Canceled.
                    var xDevice = XDocument.Load(cs).FirstNode as XElement;

                    // restore name
                    device.Name = xDevice.Attribute("Name").Value;

                    try
                    {
                        // sanity check and checksum
                        var result = VerifySignedXmlChecksum(xDevice);
                        // As in CheckAsync, a file without a checksum (null) is still loaded; only
                        // a wrong sum stops the load.
                        if (result == false)
                            throw new InvalidOperationException("Invalid Checksum");

                        Status = SerializerStatus.Loading;

                        // The load order differs from the save order: windows and regions are
                        // loaded before layouts and canvases, and slots and resources come before
                        // all of them.
                        LoadHeader(device, xDevice, ct);
                        LoadSystemSettings(device, xDevice, ct);
                        LoadSecuritySettings(device, xDevice, ct);
                        LoadEthernetSettings(device, xDevice, ct);
                        LoadTimeSettings(device, xDevice, ct);
                        LoadResources(device, xDevice, ct);
                        LoadSlots(device, xDevice, ct);
                        LoadWindows(device, xDevice, ct);
                        LoadRegions(device, xDevice, ct);
                        LoadLayouts(device, xDevice, ct);
                        LoadCanvases(device, xDevice, ct);
                        LoadStoryboards(device, xDevice, ct);
                        LoadFrontPanel(device, xDevice, ct);
                        
                        Status = SerializerStatus.Completed;
                    }
                    catch (OperationCanceledException)
                    {
                        Status = SerializerStatus.Canceled;
                        throw;
                    }
                    catch (Exception)
                    {
                        Status = SerializerStatus.Error;
                        throw;
                    }
                }
            });
            // Runs only after the background load finishes successfully; any exception thrown
            // inside the task skips this call.
            device.LoadingComplete();
        }
        /// <summary>Loads the header elements defined in the Xml</summary>
        /// <param name="device">The device.</param>
        /// <param name="xParent">The x parent.</param>
        /// <param name="ct">The ct.</param>
        private void LoadHeader(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xHeader = xParent.Element(xParent.PrefixWithParentNodeName("Header"));

            Header.Manufacturer = xHeader.Attribute("Manufacturer").Value;
            Header.Descriptor = xHeader.Attribute("Descriptor").Value;
            Header.FileFormatVersion = Version.Parse(xHeader.Attribute("FileFormatVersion").Value);
            // Parsed with the invariant culture so the stored timestamp reads the same whatever
            // the current culture is.
            Header.Created = DateTime.Parse(xHeader.Attribute("Created").Value, CultureInfo.InvariantCulture);
            Header.SoftwareVersionUsed = Version.Parse(xHeader.Attribute("SoftwareVersionUsed").Value);
        }

        private void LoadSystemSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSystemSettings = xParent.Element(xParent.PrefixWithParentNodeName("SystemSettings"));

            device.SystemSettings.Deserialise(xSystemSettings, this); // cascade all properties to object level
        }

        private void LoadSecuritySettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSecurity = xParent.Element(xParent.PrefixWithParentNodeName("Security"));

            // the deserialisation routine will go recursevly down the xml tree and look for defined properties and types that inherit from IXmlable
            device.Security.Deserialise(xSecurity, this);
        }

        private void LoadEthernetSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xEthernetSettings = xParent.Element(xParent.PrefixWithParentNodeName("EthernetSettings"));
            if (xEthernetSettings != null)
            {
                var xDhcp = xEthernetSettings.Element(xEthernetSettings.PrefixWithParentNodeName("DHCP"));
                device.EthernetSettings.Deserialise(xEthernetSettings, this);
                device.EthernetSettings.DHCPSettings.Deserialise(xDhcp, this);
            }
        }

        private void LoadTimeSettings(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xTime = xParent.Element(xParent.PrefixWithParentNodeName("TimeSettings"));

            // it is possible that the RTC isnt present so we catch that and just continue, this way the ethernity
            // devices for now which don't have RTC's can still make use of the same configuration format as time 
            // synchronisation will not be possible anyway.
            if (xTime != null)
            {         
                var xNtp = xTime.Element(xTime.PrefixWithParentNodeName("NTP"));
                device.TimeSettings.Deserialise(xTime, this);
                if(xNtp != null) device.TimeSettings.NtpSettings.Deserialise(xNtp, this);
            }
        }

        private void LoadResources(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xResources = xParent.Element(xParent.PrefixWithParentNodeName("Resources"));
            device.Resources.Deserialise(xResources, this);
        }

        private void LoadSlots(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xSlots = xParent.Element(xParent.PrefixWithParentNodeName("Slots"));

            // Cards are collected first so that connectors are restored only after every slot and
            // card exists; all inputs are then loaded before any outputs.
            var cards = new Dictionary<Card, XElement>();
            foreach (var xSlot in xSlots.Elements())
            {
                ct.ThrowIfCancellationRequested();

                var slot = device.ModelBuilder.Create<Slot>(new { device });
                slot.Deserialise(xSlot, this, device);
                device.Slots.Add(slot);
                // Takes the first child of the slot as the card element; a slot element with no
                // children throws here.
                var xCard = xSlot.Elements().First();
                slot.Card.Deserialise(xCard, this, device);
                // Adding the same card twice would throw, since dictionary keys must be unique.
                cards.Add(slot.Card, xCard);
            }

            foreach (var i in cards)
            {
                ct.ThrowIfCancellationRequested();
                LoadConnectorsForCard<InputConnector>(device, i.Key, i.Value);
            }

            foreach (var i in cards)
            {
                ct.ThrowIfCancellationRequested();
                LoadConnectorsForCard<OutputConnector>(device, i.Key, i.Value);
            }
        }

        private void LoadConnectorsForCard<CType>(CORIOmaster device, Card card, XElement xCard) where CType : Connector
        {
            // Children whose names start with the card's name plus a dot are the card's own
            // property elements, not connectors, so they are excluded.
            var xConnectors = xCard.Elements()
                            .Where(x => !x.Name.ToString().StartsWith(xCard.Name + "."));


            foreach (var connector in card.GetConnectors().OfType<CType>())
            {
                // Connectors are matched by FullName; a connector with no matching element keeps
                // its current state, and any child element lacking a FullName attribute throws.
                var xConnector = xConnectors.FirstOrDefault(xc => xc.Attribute("FullName").Value == connector.FullName);
                if (xConnector != null)
                {
                    connector.OnDeserialise(xConnector, this, device);
                }
            }

        }

        private void LoadWindows(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            // Windows and regions are cleared before loading, but slots, layouts, canvases and
            // storyboards are added to whatever the device already holds.
            device.Windows.Clear();
            var xWindows = xParent.Element(xParent.PrefixWithParentNodeName("Windows"));
            foreach (var xWindow in xWindows.Elements())
            {
                ct.ThrowIfCancellationRequested();

                var window = device.ModelBuilder.Create<Window>(new { device, index = 0 });
                window.Deserialise(xWindow, this, device);
                device.Windows.Add(window);
            }
        }

        private void LoadRegions(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            device.Regions.Clear();
            var xRegions = xParent.Element(xParent.PrefixWithParentNodeName("Regions"));

            // A missing Regions element is normal and means an empty region list; the list was
            // already cleared above.
            if (xRegions != null)
            {
                foreach (var xRegion in xRegions.Elements())
                {
                    ct.ThrowIfCancellationRequested();

                    var region = device.ModelBuilder.Create<Region>(new { device });
                    region.Deserialise(xRegion, this, device);
                    device.Regions.Add(region);
                }
            }
        }

        private void LoadLayouts(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xLayouts = xParent.Element(xParent.PrefixWithParentNodeName("Layouts"));
            foreach (var xLayout in xLayouts.Elements())
            {
                ct.ThrowIfCancellationRequested();

                var layout = device.ModelBuilder.Create<Layout>(new { device, index = 0 });
                layout.Deserialise(xLayout, this, device);
                device.Layouts.Add(layout);
            }
        }

        private void LoadCanvases(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            var xCanvases = xParent.Element(xParent.PrefixWithParentNodeName("Canvases"));
            foreach (var xCanvas in xCanvases.Elements())
            {
                ct.ThrowIfCancellationRequested();

                var canvas = device.ModelBuilder.Create<Canvas>(new { device, index = 0 });
                canvas.Deserialise(xCanvas, this, device);
                device.Canvases.Add(canvas);
            }
        }

        /// <summary>Loads the storyboards.</summary>
        /// <param name="device">The device.</param>
        /// <param name="xParent">The x parent.</param>
        /// <param name="ct">The ct.</param>
        public void LoadStoryboards(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            XElement xStoryboards = xParent.Element(xParent.PrefixWithParentNodeName("Storyboards"));
            foreach (var xStoryboard in xStoryboards.Elements())
            {
                ct.ThrowIfCancellationRequested();

                var storyboard = device.ModelBuilder.Create<Storyboard>(new { device });
                storyboard.Deserialise(xStoryboard, this, device);
                // A hash of zero is treated as not yet computed, so the next pass works out a new
                // one instead of trusting the loaded value.
                storyboard.Hash = 0; // this forces it to update to a new true hash next run-through

                device.Storyboards.Add(storyboard);
            }
        }

        private void LoadFrontPanel(CORIOmaster device, XElement xParent, CancellationToken ct)
        {
            // A new front panel is always created, even when the file has none, so no earlier
            // front panel state survives a load.
            device.FrontPanel = device.ModelBuilder.Create<FrontPanel>(new { device });
            var xFrontPanel = xParent.Element(xParent.PrefixWithParentNodeName("FrontPanel"));

            if (xFrontPanel != null)
            {
                device.FrontPanel.Deserialise(xFrontPanel, this,device);

                var xButtons = xFrontPanel.Element(xFrontPanel.PrefixWithParentNodeName("Buttons"));

                device.FrontPanel.Buttons.Clear();
                // Once a FrontPanel element is present, a Buttons child is required; without one
                // this throws.
                foreach (var xButton in xButtons.Elements())
                {
                    var button = device.ModelBuilder.Create<FrontPanelButton>(new { device });
                    button.Deserialise(xButton, this,device);
                    device.FrontPanel.Buttons.Add(button);
                }
            }
        }

        #endregion

        /// <summary>
        /// Gets the list of IXmlable properties that can be serialised.
        /// Uses reflection to produce this list and checks for inheritance from IXmlable and
        /// xml serialisation attributes to determine if a property is to be serialised.
        /// </summary>
        /// <param name="obj">type of object to fetch the properties from</param>
        /// <param name="direction">The direction.</param>
        /// <returns></returns>
        public virtual IEnumerable<PropertyInfo> GetPropertyList(object obj, SerializeDirection direction)
        {
            var plist = new List<PropertyInfo>();

            // Properties are sorted by name so the element order is stable from one save to the
            // next, which keeps the checksum the same for the same data.
            foreach (var pInfo in obj.GetType().GetRuntimeProperties().OrderBy(o => o.Name))
            {
                var type = pInfo.DeclaringType.GetTypeInfo();
                // The test is made on the type that declares the property, so properties inherited
                // from a base that does not implement IXmlable are skipped.
                if (pInfo.CanRead && typeof(IXmlable).GetTypeInfo().IsAssignableFrom(type))
                {
                    object pValue = pInfo.GetValue(obj);
                    if (ShouldSerializeProperty(direction, pInfo, pValue))
                    {
                        plist.Add(pInfo);
                    }
                }
            }

            return plist;
        }

        public bool ShouldSerializeProperty(SerializeDirection direction, PropertyInfo pInfo, object pValue)
        {
            // test for custom xml serialisation conditions
            var ignore = false;

            foreach (var pAttribute in pInfo.GetCustomAttributes(true))
            {
                // Only an XmlIgnoreAttribute excludes a property; the value passed in is not
                // looked at.
                if (pAttribute.GetType().IsAssignableFrom(typeof(XmlIgnoreAttribute)))
                {
                    ignore = true;
                    break;
                }
            }
            return !ignore;
        }
        
        private SynchronizationMode _synchronizationMode;
        public SynchronizationMode SynchronizationMode
        {
            get { return _synchronizationMode; }
            set
            {
                _synchronizationMode = value;
                RaisePropertyChanged(nameof(SynchronizationMode));
            }
        }
    }
}

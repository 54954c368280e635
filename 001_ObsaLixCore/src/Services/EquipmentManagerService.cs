/*
 * Holds two sorted inventories of equipment definitions, displays and sources, each read from XML
 * when the service is built and written back by SaveDisplays or SaveSources. Adding an item goes
 * through one shared check. A name held by another item is refused, an edited copy replaces the
 * definition under its previous name, and connectors of the loaded configuration showing that name
 * are renamed before the file is written. AssignEquipmentDisplay and AssignEquipmentSource copy an
 * item's values onto a connector. Each ConfigurationChangedMesssage makes every item set its
 * Resolution again.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using ObsaLix.Core.Stores.IO;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Keeps each inventory as one file in the equipment folder of the user's documents; every add
    /// or remove rewrites that file. Until a file exists, the inventory holds the default items
    /// that the connectors name for equipment not chosen yet.
    /// </summary>
    public class EquipmentManagerService : IEquipmentManagerService
    {
        /// <summary>
        /// Both names are used for reading at construction and for writing in Save. Renaming one
        /// leaves an existing inventory unread, and the defaults come back.
        /// </summary>
        private const string DisplaysFileName = "Displays.xml";
        private const string SourcesFileName = "Sources.xml";

        // 46 inch and 55 inch 16:9 panels, in microns
        private const int Width46Inch = 1018350, Height46Inch = 572820;
        /// <summary>
        /// Worked check: 1018350 microns is about 40.1 inches wide and 572820 about 22.6 high, a
        /// 16:9 shape with a diagonal of about 46 inches. The 55-inch pair gives about 47.9 by
        /// 27.0.
        /// </summary>
        private const int Width55Inch = 1217640, Height55Inch = 684920;

        private readonly IFileStore _fileStore;
        private readonly IConfigurationService _configurationService;
        /// <summary>
        /// Kept for the service's lifetime because MvvmCross messenger subscriptions are weak by
        /// default. If the token were collected, the resolution refresh below would stop running.
        /// </summary>
        private readonly MvxSubscriptionToken _configurationChangedToken;

        #region Constructors

        public EquipmentManagerService(IFileStore fileStore, IConfigurationService configurationService, IMvxMessenger messenger)
        {
            _fileStore = fileStore;
            _configurationService = configurationService;

            // Load gives null only when the file is missing; a saved file with no items yields an
            // empty inventory without defaults. The first default keeps 1920x1080p60 and the
            // 46-inch size from CreateNew. The second gets 3840x2160p60 and the 55-inch size.
            this.DisplaysInventory = new SortableObservableCollection<EquipmentDisplay>(
                this.Load<EquipmentDisplay>(DisplaysFileName) ?? new[]
                {
                    CreateDefault(this.CreateDefaultEquipmentDisplay("Default 46 inch 16:9 Display")),
                    CreateDefault(this.CreateDefaultEquipmentDisplay("Default 4K 55 inch 16:9 Display"), "3840x2160p60", Width55Inch, Height55Inch)
                });
            // The 4K default source changes only its resolution and keeps the 46-inch size,
            // because CreateDefault's width and height fall back to those values.
            this.SourcesInventory = new SortableObservableCollection<EquipmentSource>(
                this.Load<EquipmentSource>(SourcesFileName) ?? new[]
                {
                    CreateDefault(this.CreateDefaultEquipmentSource("Default 16:9 Source")),
                    CreateDefault(this.CreateDefaultEquipmentSource("Default 4K 16:9 Source"), "3840x2160p60")
                });

            // An item's SelectedResolution is one of the loaded configuration's resolutions, so it is
            // looked up again by name in each configuration loaded.
            _configurationChangedToken = messenger.Subscribe<ConfigurationChangedMesssage>(m =>
            {
                // Displays are cast to EquipmentBase so both inventories run in one loop. The
                // self-assignment runs the Resolution setter again without changing the name.
                foreach (var item in this.DisplaysInventory.Cast<EquipmentBase>().Concat(this.SourcesInventory))
                    item.Resolution = item.Resolution;
            });
        }

        #endregion

        #region Properties

        public SortableObservableCollection<EquipmentDisplay> DisplaysInventory { get; private set; }

        public SortableObservableCollection<EquipmentSource> SourcesInventory { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// The item is not put in the inventory, and IsNewEquipment stays true until Add accepts
        /// it. The constructor also uses this method for the defaults.
        /// </summary>
        public EquipmentDisplay CreateDefaultEquipmentDisplay(string deviceName)
        {
            var display = ObjectCreator.Create<EquipmentDisplay>();
            display.TypeOfDisplay = DisplayType.Monitor;
            return CreateNew(display, deviceName);
        }

        public EquipmentSource CreateDefaultEquipmentSource(string deviceName)
        {
            return CreateNew(ObjectCreator.Create<EquipmentSource>(), deviceName);
        }

        /// <summary>
        /// Refused when another display has the name. A display edited under a new name takes the
        /// outputs that showed its previous name with it.
        /// </summary>
        public bool AddDisplay(EquipmentDisplay display)
        {
            // A refused name returns false before any connector is renamed or the file is
            // rewritten.
            if (!Add(this.DisplaysInventory, display))
                return false;

            var outputs = _configurationService.Configuration.AllVideoOutputs;
            // Only connectors of the loaded configuration change. For example, a copy of "Lobby"
            // saved as "Foyer" moves every output that showed "Lobby" to "Foyer".
            foreach (var output in outputs.Where(o => o.Equipment == display.PreviousEquipmentName))
                output.Equipment = display.DeviceName;

            // The connector renames exist only in memory; this call writes the displays file, not
            // the configuration.
            this.SaveDisplays();
            return true;
        }

        public bool AddSource(EquipmentSource sourceToAdd)
        {
            if (!Add(this.SourcesInventory, sourceToAdd))
                return false;

            var inputs = _configurationService.Configuration.AllVideoInputs;
            foreach (var input in inputs.Where(i => i.Equipment == sourceToAdd.PreviousEquipmentName))
                input.Equipment = sourceToAdd.DeviceName;

            this.SaveSources();
            return true;
        }

        /// <summary>
        /// The file is rewritten even when the item was not in the list. Connectors that show the
        /// removed name keep it.
        /// </summary>
        public void RemoveDisplay(EquipmentDisplay itemToRemove)
        {
            this.DisplaysInventory.Remove(itemToRemove);
            this.SaveDisplays();
        }

        public void RemoveSource(EquipmentSource itemToRemove)
        {
            this.SourcesInventory.Remove(itemToRemove);
            this.SaveSources();
        }

        public void SaveDisplays()
        {
            // The display-only elements follow the shared ones that Save writes. Their names come
            // from nameof, so renaming a property changes the stored element name.
            this.Save(DisplaysFileName, this.DisplaysInventory, (d, x) => x.Add(
                new XElement(nameof(d.TypeOfDisplay), d.TypeOfDisplay),
                new XElement(nameof(d.BezelTop), d.BezelTop),
                new XElement(nameof(d.BezelRight), d.BezelRight),
                new XElement(nameof(d.BezelBottom), d.BezelBottom),
                new XElement(nameof(d.BezelLeft), d.BezelLeft),
                new XElement(nameof(d.AnalogType), d.AnalogType)));
        }

        public void SaveSources()
        {
            this.Save(SourcesFileName, this.SourcesInventory, (s, x) => x.Add(new XElement(nameof(s.PreviewVideoType), s.PreviewVideoType)));
        }

        /// <summary>
        /// Both null leaves the connector as it is; the wall editor passes a null display or source
        /// when the inventory has none of the names it looks for.
        /// </summary>
        public void AssignEquipmentDisplay(EquipmentDisplay display, VideoOutputConnector outputToAssignEquipment)
        {
            if (display == null || outputToAssignEquipment == null)
                return;

            // Only the name, display and analog type, physical size, pixel size and bezels are
            // copied; the item's Resolution is not.
            outputToAssignEquipment.Equipment = display.DeviceName;
            outputToAssignEquipment.DisplayType = display.TypeOfDisplay;
            outputToAssignEquipment.AnalogType = display.AnalogType;
            outputToAssignEquipment.PhysicalWidth = display.Width;
            outputToAssignEquipment.PhysicalHeight = display.Height;
            outputToAssignEquipment.PhysicalPixelWidth = display.PhysicalPixelWidth;
            outputToAssignEquipment.PhysicalPixelHeight = display.PhysicalPixelHeight;
            outputToAssignEquipment.PhysicalBezelTop = display.BezelTop;
            outputToAssignEquipment.PhysicalBezelRight = display.BezelRight;
            outputToAssignEquipment.PhysicalBezelBottom = display.BezelBottom;
            outputToAssignEquipment.PhysicalBezelLeft = display.BezelLeft;
        }

        public void AssignEquipmentSource(EquipmentSource source, VideoInputConnector inputToAssignEquipment)
        {
            if (source == null || inputToAssignEquipment == null)
                return;

            inputToAssignEquipment.Equipment = source.DeviceName;
            inputToAssignEquipment.PreviewVideoType = (int)source.PreviewVideoType;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Every new item starts at 1920x1080p60 and the 46-inch size, and callers change what they
        /// need afterwards.
        /// </summary>
        private static T CreateNew<T>(T item, string deviceName) where T : EquipmentBase
        {
            item.DeviceName = deviceName;
            item.Resolution = "1920x1080p60";
            item.Width = Width46Inch;
            item.Height = Height46Inch;
            item.IsNewEquipment = true;
            return item;
        }

        /// <summary>
        /// Marks an item as a built-in default and clears IsNewEquipment; a null resolution keeps
        /// the one CreateNew set.
        /// </summary>
        private static T CreateDefault<T>(T item, string resolution = null, int width = Width46Inch, int height = Height46Inch) where T : EquipmentBase
        {
            item.InventoryType = InventoryItemType.Default;
            item.IsNewEquipment = false;
            if (resolution != null)
                item.Resolution = resolution;
            item.Width = width;
            item.Height = height;
            return item;
        }

        private static bool Add<T>(SortableObservableCollection<T> inventory, T item) where T : EquipmentBase
        {
            // An edit made on a copy replaces the definition under its previous name.
            var previous = inventory.FirstOrDefault(i => i != item && i.DeviceName == item.PreviousEquipmentName);
            // Worked case: the inventory holds "A" and "B". A copy of "A" renamed "C" finds
            // previous = "A", meets no other "C", and ends as "B", "C". Renamed "B" instead, it
            // meets the existing "B" and is refused.
            if (inventory.Any(i => i != item && i != previous && i.DeviceName == item.DeviceName))
                return false;

            // For an item edited in place, previous is null unless another item has the old name,
            // and Contains keeps the item from being added twice.
            inventory.Remove(previous);
            if (!inventory.Contains(item))
                inventory.Add(item);

            item.IsNewEquipment = false;
            inventory.Sort(i => i.DeviceName, SortableObservableCollection<T>.ListSortDirections.Ascending);
            return true;
        }

        private string FilePath(string fileName)
        {
            return _fileStore.PathCombine(_fileStore.GetOrCreateDirectoryInMyDocuments(LocalStrings.DirectoryEquipment), fileName);
        }

        /// <summary>
        /// Null when the inventory has not been saved yet.
        /// </summary>
        private IEnumerable<T> Load<T>(string fileName) where T : EquipmentBase
        {
            var path = this.FilePath(fileName);
            if (!_fileStore.FileExists(path))
                return null;

            using (var stream = _fileStore.OpenFileRead(path))
            {
                // Each child of the root becomes one item whatever its element name. A file that
                // is not XML makes XDocument.Load throw inside the constructor. ToList builds the
                // items once instead of anew on each enumeration.
                return XDocument.Load(stream).Root.Elements().Select(x =>
                {
                    var item = ObjectCreator.Create<T>();
                    item.Deserialise(x);
                    return item;
                }).ToList();
            }
        }

        /// <summary>
        /// Writes the elements that EquipmentBase.Deserialise reads, in the same names; addDetails
        /// adds the ones of the display or source.
        /// </summary>
        private void Save<T>(string fileName, IEnumerable<T> inventory, System.Action<T, XElement> addDetails) where T : EquipmentBase
        {
            var root = new XElement("Equipment");
            foreach (var item in inventory)
            {
                // Each item element is named after T, so displays and sources get different
                // element names. FileFormatVersion is written as an attribute, the rest as child
                // elements.
                var x = new XElement(typeof(T).Name,
                    new XAttribute(nameof(item.FileFormatVersion), item.FileFormatVersion),
                    new XElement(nameof(item.DeviceName), item.DeviceName),
                    new XElement(nameof(item.InventoryType), item.InventoryType),
                    new XElement(nameof(item.Height), item.Height),
                    new XElement(nameof(item.Width), item.Width),
                    new XElement(nameof(item.Resolution), item.Resolution),
                    new XElement(nameof(item.PhysicalPixelWidth), item.PhysicalPixelWidth),
                    new XElement(nameof(item.PhysicalPixelHeight), item.PhysicalPixelHeight));
                addDetails(item, x);
                root.Add(x);
            }

            using (var stream = _fileStore.OpenFileWrite(this.FilePath(fileName)))
            {
                new XDocument(root).Save(stream);
            }
        }

        #endregion
    }
}

using ObsaLix.Core.Devices;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Information about devices (<see cref="CORIOmaster"/>) resources
    /// </summary>
    public class DeviceResources : DaltalinBase
    {
        /// <summary>
        /// The collections are created once and exposed only through get-only properties, so
        /// callers modify them in place and never replace them.
        /// </summary>
        private ObservableNotifiableCollection<Resolution> _resolutions = new ObservableNotifiableCollection<Resolution>();
        private ObservableNotifiableCollection<IPStream> _ipStreams = new ObservableNotifiableCollection<IPStream>();
        private ObservableNotifiableCollection<Playlist> _avipPlaylists = new ObservableNotifiableCollection<Playlist>();
        private ObservableNotifiableCollection<Font> _fonts = new ObservableNotifiableCollection<Font>();

        
        /// <summary>
        /// Creates an instance of <see cref="DeviceResources"/> on which device resource property values are saved
        /// </summary>
        public DeviceResources()
        {
        }


        /// <summary>
        /// Gets all available resolutions
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public ObservableNotifiableCollection<Resolution> Resolutions
        {
            get { return _resolutions; }
        }


        /// <summary>
        /// Gets a collection <see href="IPStream"/> objects which contains all newly created and deserialised IP Streams.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public ObservableNotifiableCollection<IPStream> IPStreams
        {
            get { return _ipStreams; }
        }


        /// <summary>
        /// Gets a collection <see href="Playlist"/> objects which contains all newly created and deserialised playlists.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public ObservableNotifiableCollection<Playlist> Playlists
        {
            get { return _avipPlaylists; }
        }


        /// <summary>
        /// Gets a collection <see href="Font"/> objects which contains all newly created and deserialised fonts.
        /// </summary>
        [InternalOnlyProperty]
        [XmlIgnore]
        public ObservableNotifiableCollection<Font> Fonts
        {
            get { return _fonts; }
        }


        /// <summary>
        /// Submit this instance and its children's changes
        /// </summary>
        public override void AcceptChanges()
        {
            // Only resolutions and IP streams have their changes accepted here; playlists and
            // fonts are not visited.
            base.AcceptChanges();

            foreach (var resolution in Resolutions)
                resolution.AcceptChanges();

            foreach (var ipstream in IPStreams)
                ipstream.AcceptChanges();
        }


        /// <summary>
        /// This method is called when this model is being serialised
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        public override void OnSerialise(XElement node, ISerializeManager manager)
        {
            // The element names written here must match the names that OnDeserialise looks up.
            var resolutionsElement = new XElement("Resources.Resolutions");
            node.Add(resolutionsElement);

            foreach (var resolution in Resolutions)
            {
                var resolutionElement = new XElement("Resolution");
                resolutionsElement.Add(resolutionElement);

                // The child element is attached to the tree before the child fills it, so the
                // child writes into a node that already has a parent.
                resolution.OnSerialise(resolutionElement, manager);
            }

            var ipstreamsElement = new XElement("Resources.IP_Streams");
            node.Add(ipstreamsElement);

            foreach (var iPStream in IPStreams)
            {
                var ipstreamElement = new XElement("Stream");
                ipstreamsElement.Add(ipstreamElement);

                iPStream.OnSerialise(ipstreamElement, manager);
            }

            var playListElement = new XElement("Resources.Playlists");
            node.Add(playListElement);

            foreach (var playList in Playlists)
            {
                var playListEntryElement = new XElement("Playlist");
                playListElement.Add(playListEntryElement);

                playList.OnSerialise(playListEntryElement, manager);
            }

            var fontsElement = new XElement("Resources.Fonts");
            node.Add(fontsElement);

            foreach (var font in Fonts)
            {
                var fontElement = new XElement("Font");
                fontsElement.Add(fontElement);

                font.OnSerialise(fontElement, manager);
            }
        }


        /// <summary>
        /// This method is called when this model is being deserialised
        /// </summary>
        /// <param name="node"></param>
        /// <param name="manager"></param>
        public override void OnDeserialise(XElement node, ISerializeManager manager, params object[] parameters)
        {
            // Unlike the other sections, Resolutions is required: if this element is missing,
            // resolutionsElement is null and the loop throws.
            var resolutionsElement = node.Element("Resources.Resolutions");
            // Every child element becomes a resolution whatever its tag, and the loaded items are
            // appended to any already in the collection.
            foreach (var e in resolutionsElement.Elements())
            {
                // Configuration must already be set before this runs, because each item is built
                // through its ModelBuilder.
                var resolution = Configuration.ModelBuilder.Create<Resolution>(new { Configuration });
                resolution.OnDeserialise(e, manager);

                Resolutions.Add(resolution);
            }

            var ipstreamsElement = node.Element("Resources.IP_Streams");
            // Older files without this section still load and leave the collection unchanged.
            if (ipstreamsElement != null)
            {
                foreach (var e in ipstreamsElement.Elements())
                {
                    var iPStream = Configuration.ModelBuilder.Create<IPStream>(new { Configuration });


                    iPStream.OnDeserialise(e, manager);
                    IPStreams.Add(iPStream);
                }
            }


            var playlistsElement = node.Element("Resources.Playlists");
            if (playlistsElement != null)
            {
                foreach (var e in playlistsElement.Elements())
                {
                    var playlist = Configuration.ModelBuilder.Create<Playlist>(new { Configuration });

                    playlist.OnDeserialise(e, manager);
                    Playlists.Add(playlist);
                }
            }


            var fontsElement = node.Element("Resources.Fonts");
            if (fontsElement != null)
            {
                foreach (var e in fontsElement.Elements())
                {
                    var font = Configuration.ModelBuilder.Create<Font>(new { Configuration });

                    font.OnDeserialise(e, manager);
                    Fonts.Add(font);
                }
            }

        }


        /// <summary>
        /// Returns a string representation of <see cref="DeviceResources"/> object
        /// </summary>
        /// <returns> A string of <see cref="DeviceResources"/>.</returns>
        public override string ToString()
        {
            return "DeviceResources";
        }
    }
}

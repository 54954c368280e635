/*
 * Exposes the IP stream slots kept in the device configuration, and the encoders listed by an
 * encoder service, as playlist items produced one at a time. Create must run first: it stores the
 * device context, configuration and channel, and initialises the encoder service. Stored streams
 * live in fixed slots in Configuration.Resources.IPStreams, and a slot counts as free when its
 * name is blank. Adding fills the first free slot and removing clears one. Every change to stored
 * streams ends in UpdateAndSave, which updates the device's stream list and then saves its
 * resources.
 */
using System;
using System.Collections.Async;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Contexts;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Playlists.MediaBrowser;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;

namespace ObsaLix.Core.Devices.Playlists.ContentProviders
{
    public class IPStreamContentProvider : ContentProviderBase
    {
        #region Variables

        /// <summary>
        /// Set only by Create; UpdateAndSave dereferences it, so any add, update or remove called
        /// before Create throws a NullReferenceException.
        /// </summary>
        private DeviceContext _deviceContext;

        public IEncoder100Service Encoder100Service { private get; set; }

        #endregion //Variables

        #region Constructors

        public IPStreamContentProvider()
        {
            Name = "IP Streams";
        }

        public void Create(
            DeviceContext deviceContext, 
            Media4KInputConnector channel, 
            IEncoder100Service encoder100Service, 
            CORIOmaster configuration)
        {
            _deviceContext = deviceContext;

            Encoder100Service = encoder100Service;
            // Runs here so that the encoder service is initialised before GetDiscoveredEncoder100s
            // reads AllEncoders.
            Encoder100Service.Initialise();

            Configuration = configuration;

            Channel = channel;
        }

        #endregion //Constructors

        #region Methods

        /// <summary>
        /// All IP Streams.
        /// </summary>
        public IAsyncEnumerable<IPStreamItem> GetStoredIPStreams()
        {
            return new AsyncEnumerable<IPStreamItem>(async yield =>
            {
                foreach (IPStream ipStream in Configuration.Resources.IPStreams)
                {
                    // A blank name marks a free slot, so free slots are skipped rather than
                    // returned as streams.
                    if (string.IsNullOrWhiteSpace(ipStream.Name))
                        continue;

                    await yield.ReturnAsync(FactoryCreate(ipStream));
                }
            });
        }

        /// <summary>
        /// All Encoder 100s.
        /// </summary>
        public IAsyncEnumerable<Encoder100Item> GetDiscoveredEncoder100s()
        {
            return new AsyncEnumerable<Encoder100Item>(async yield =>
            {
                foreach (Encoder100 encoder100 in Encoder100Service.AllEncoders)
                {
                    if (encoder100 == null)
                        continue;

                    await yield.ReturnAsync(FactoryCreate(encoder100));
                }
            });
        }

        /// <summary>
        /// Add a new IP Stream.
        /// </summary>
        /// <exception cref="InvalidOperationException">There is no free slot left.</exception>
        public async Task<IPStreamItem> AddNewStoredIPStreamAsync(string name, string url)
        {
            // Picks the first slot with a blank name; with slot names A, blank, B, blank, the
            // second slot is filled, and the number of slots never grows.
            IPStream item = Configuration.Resources.IPStreams.FirstOrDefault(i => string.IsNullOrWhiteSpace(i.Name));

            if(item == null)
            {
                throw new InvalidOperationException("There is no more space to store new IP Streams!");
            }

            item.Name = name;
            item.URL = url;

            // The change is written to the device and saved before the filled slot is wrapped and
            // returned.
            await UpdateAndSave();

            return FactoryCreate(item);
        }

        /// <summary>
        /// Add an existing Encoder 100.
        /// </summary>
        public Encoder100Item AddNewDisoveredEncoder100(Encoder100 encoder)
        {
            // Only wraps the encoder in an item; nothing is added to the configuration or saved.
            return FactoryCreate(encoder);
        }

        /// <summary>
        /// Update and save config for the provided IP Stream.
        /// </summary>
        public async Task UpdateStoredIPStreamAsync(IPStreamItem itemToUpdate)
        {
            // Saves the whole stream list as it currently stands in the configuration.
            await UpdateAndSave();
        }

        /// <summary>
        /// Remove an IP Stream.
        /// </summary>
        public async Task RemoveStoredIPStreamAsync(IPStreamItem itemToRemove)
        {
            itemToRemove.Clear();

            await UpdateAndSave();
        }

        /// <summary>
        /// Remove all IP Streams.
        /// </summary>
        public async Task RemoveAllStoredIPStreamsAsync()
        {
            foreach (IPStreamItem i in GetStoredIPStreams())
            {
                i.Clear();
            }

            await UpdateAndSave();
        }

        /// <summary>
        /// Update config and save.
        /// </summary>
        private async Task UpdateAndSave()
        {
            // The device's IP stream resources are updated first, and only then are the resources
            // saved.
            await _deviceContext.UpdateResourcesIPStreamsAsync();

            await _deviceContext.SaveResourcesAsync();
        }

        /// <summary>
        /// Both overloads wrap the model object in ah and pass it to ObjectCreator; the argument's
        /// type picks which item type is built.
        /// </summary>
        private static IPStreamItem FactoryCreate(IPStream ms)
        {
            return ObjectCreator.Create<IPStreamItem>(new ah<IPStream>(ms));
        }

        private static Encoder100Item FactoryCreate(Encoder100 ms)
        {
            return ObjectCreator.Create<Encoder100Item>(new ah<Encoder100>(ms));
        }

        #endregion //Methods

    }
}

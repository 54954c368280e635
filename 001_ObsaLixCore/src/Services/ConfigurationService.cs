using System.Threading;
using System.Threading.Tasks;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Stores.IO;
using ObsaLix.Core.ViewModels;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Services
{
    /// <summary>
    /// Starts with a blank configuration. Every load replaces the configuration and publishes
    /// ConfigurationChangedMesssage. A file is read as CORIOmasterSerializer checks it: model number
    /// first, then checksum, header and format version, then the content.
    /// </summary>
    public class ConfigurationService : IConfigurationService
    {
        private const string BlankConfigurationName = "BlankConfiguration";

        private readonly IFileStore _fileStore;
        private readonly IMvxMessenger _messenger;
        private MvxSubscriptionToken _wallPixelSizeChangedToken;

        #region Constructors

        public ConfigurationService(IFileStore fileStore, IMvxMessenger messenger)
        {
            _fileStore = fileStore;
            _messenger = messenger;
            this.Configuration = CreateBlank();
            _wallPixelSizeChangedToken = _messenger.Subscribe<WallPixelSizeChangedMessage>(m => this.CurrentWallXPixelSize = m.XPixelSize);
        }

        #endregion

        #region Properties

        public CORIOmaster Configuration { get; private set; }

        public Canvas SelectedCanvas { get { return this.Configuration.SelectionState.SelectedCanvas; } }

        /// <summary>
        /// The editor area is a fixed square of wall pixels around the wall's centre.
        /// </summary>
        public int EditorCanvasWidth { get { return 200000; } }

        public int EditorCanvasHeight { get { return 200000; } }

        public int CenterCrossWidth { get { return 4000; } }

        public int CenterCrossHeight { get { return 4000; } }

        /// <summary>
        /// The pixel size of the wall the editor last reported.
        /// </summary>
        public double CurrentWallXPixelSize { get; private set; }

        #endregion

        #region Load and save

        public Task LoadBlankAsync()
        {
            return this.LoadAsync(CreateBlank());
        }

        public Task LoadAsync(CORIOmaster configuration)
        {
            this.Configuration = configuration;
            _messenger.Publish(new ConfigurationChangedMesssage(this, configuration));
            return Task.CompletedTask;
        }

        /// <summary>
        /// A file that fails a check throws and leaves the current configuration in place. The
        /// product service is set up for the file's model, whose pages show it.
        /// </summary>
        public async Task LoadAsync(string filename)
        {
            var serializer = ObjectCreator.Create<CORIOmasterSerializer>();
            var configuration = ObjectCreator.Create<CORIOmaster>();
            string model;

            using (var stream = _fileStore.OpenFileRead(filename))
            {
                model = await serializer.IdentifyAsync(stream, CancellationToken.None);
                await serializer.CheckAsync(stream, CancellationToken.None);
                stream.Position = 0;
                await serializer.LoadAsync(configuration, stream, CancellationToken.None);
            }

            configuration.FileName = filename;
            Mvx.Resolve<IProductService>().SetupFor(model);
            await this.LoadAsync(configuration);
        }

        public async Task SaveAsync(string filename)
        {
            using (var stream = _fileStore.OpenFileWrite(filename))
            {
                await ObjectCreator.Create<CORIOmasterSerializer>().SaveAsync(this.Configuration, stream, CancellationToken.None);
            }
        }

        #endregion

        private static CORIOmaster CreateBlank()
        {
            var configuration = ObjectCreator.Create<CORIOmaster>();
            configuration.Name = BlankConfigurationName;
            return configuration;
        }
    }
}

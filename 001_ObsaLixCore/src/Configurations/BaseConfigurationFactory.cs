/*
 * Builds a device configuration through a fixed sequence of overridable steps. Create first makes
 * the CORIOmaster model, then fills it with a name, resolutions, fonts, slots, canvases with
 * layouts, windows, storyboards, IP streams, playlists and a front panel, and returns it. Every
 * step reads and writes the shared Configuration property, so later steps depend on earlier ones;
 * subclasses set limits such as MaxCanvases in OnConfigure, and OnCreateLayoutsAndCanvases then
 * reads them. Complete is a separate call that runs OnComplete, which is empty here; subclasses
 * use it for work on the finished model.
 */
using ObsaLix.Core.Devices;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.FrontPanels;
using ObsaLix.Core.Providers;
using System.IO;
using System.Xml.Linq;

namespace ObsaLix.Core.Configurations
{
    public class BaseConfigurationFactory : IConfigurationFactory
    {
        public CORIOmaster Configuration { get; set; }

        /// <summary>
        /// OnCreate must run first, because every later step dereferences Configuration.
        /// </summary>
        public virtual IConfiguration Create()
        {
            OnCreate();
            OnConfigure();
            OnCreateResolutions();
            OnCreateFonts();
            OnCreateSlots();
            OnCreateLayoutsAndCanvases();
            OnCreateWindows();
            OnCreateStoryboards();
            OnCreateIPStreams();
            OnCreatePlaylists();
            OnCreateFrontPanel();

            return Configuration;
        }
        protected virtual void OnCreate()
        {
            Configuration = ObjectCreator.Create<CORIOmaster>();
        }
        /// <summary>
        /// Create does not call this, so the caller must invoke it after Create to run subclass
        /// post-processing.
        /// </summary>
        public void Complete()
        {
            OnComplete();
        }
        protected virtual void OnComplete()
        {
        }
        protected virtual void OnConfigure()
        {
            Configuration.Name = "NewConfiguration";
        }
        protected virtual void OnCreateResolutions()
        {
            // Loads resolutions from the embedded XML resource. Any exception while opening,
            // parsing or deserialising falls back to the two hard-coded resolutions below.
            try
            {
                using (var resolutionStream = ResourcesExtensions.GetFromEmbeddedResource("Resolutions Default Master.xml"))
                {
                    var loder = ObjectCreator.Create<CORIOmasterSerializer>();
                    var doc = XDocument.Load(resolutionStream); ;
                    Configuration.Resources.Deserialise(doc.Root, loder, this);
                }
            }
            catch
            {
                // These timings give a horizontal total of 1920+88+44+148 = 2200 and a vertical
                // total of 1080+4+5+36 = 1125, and 148500000 / (2200 * 1125) gives 60 frames per
                // second.
                Configuration.Resources.Resolutions.Add(Configuration.ModelBuilder.Create<Model.Resolution>(new { Configuration, Number = 5, Name = "1920x1080p60", AspectRatio = "16:9", Enabled = true, PixelClock = 148500000, ScanType = ScanType.p, HActive = 1920, HFrontPorch = 88, HSyncWidth = 44, HBackPorch = 148, VActive = 1080, VFrontPorch = 4, VSyncWidth = 5, VBackPorch = 36, HSyncPolarity = SyncPolarity.P, VSyncPolarity = SyncPolarity.P, VicCode = 16, Source = "pelbeTo" }));
                Configuration.Resources.Resolutions.Add(Configuration.ModelBuilder.Create<Model.Resolution>(new { Configuration, Number = 30, Name = "1280x768p60cvt", AspectRatio = "5:3", Enabled = true, PixelClock = 79500000, ScanType = ScanType.p, HActive = 1280, HFrontPorch = 64, HSyncWidth = 128, HBackPorch = 192, VActive = 768, VFrontPorch = 3, VSyncWidth = 7, VBackPorch = 36, HSyncPolarity = SyncPolarity.N, VSyncPolarity = SyncPolarity.N, VicCode = 0, Source = "pelbeTo" }));
            }
         }
        protected virtual void OnCreateFonts()
        {
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 20 }));
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 32 }));
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 48 }));
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 64 }));
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 96 }));
            Configuration.Resources.Fonts.Add(Configuration.ModelBuilder.Create<Font>(new { Name = "Open Sans", Size = 128 }));
        }
        /// <summary>
        /// Slots are numbered from 1 up to NumberOfSlots inclusive, and each starts with an empty
        /// NoCard. A count of zero leaves Slots empty.
        /// </summary>
        protected virtual void OnCreateSlots()
        {
            for (int i = 1; i <= Configuration.NumberOfSlots; i++)
            {
                var slot = Configuration.ModelBuilder.Create<Slot>(new { Configuration, Number = i, Card = new NoCard() });
                Configuration.Slots.Add(slot);
            }
        }
        /// <summary>
        /// Creates one canvas and one layout for each index from 1 to MaxCanvases and links them,
        /// so canvas 2 starts with layout 2 in its LayoutList.
        /// </summary>
        protected virtual void OnCreateLayoutsAndCanvases()
        {
            for (int i = 1; i <= Configuration.SystemSettings.MaxCanvases; i++)
            {
                var canvas = Configuration.ModelBuilder.Create<Canvas>(new { Configuration, Number = i });
                var layout = Configuration.ModelBuilder.Create<Layout>(new { Configuration, Number = i });
                Configuration.Canvases.Add(canvas);
                Configuration.Layouts.Add(layout);
                canvas.LayoutList.Add(layout);
            }
        }
        protected virtual void OnCreateWindows()
        {
            Configuration.UpdateWindows();
        }
        protected virtual void OnCreateStoryboards()
        {
            // Number is assigned after creation; storyboards are numbered 1 to MaxStoryboards.
            for (int i = 1; i <= Configuration.SystemSettings.MaxStoryboards; i++)
            {
                var storyboard = Configuration.ModelBuilder.Create<Storyboard>(new { Configuration });
                storyboard.Number = i;
                Configuration.Storyboards.Add(storyboard);
            }
        }
        protected virtual void OnCreateIPStreams()
        {
            // IP streams are numbered 1 to MaxIPStreams and stored under Resources.
            for (int i = 1; i <= Configuration.SystemSettings.MaxIPStreams; i++)
            {
                var ipstream = Configuration.ModelBuilder.Create<IPStream>(new { Configuration });
                ipstream.Number = i;
                Configuration.Resources.IPStreams.Add(ipstream);
            }
        }
        protected virtual void OnCreatePlaylists()
        {
            // Playlists are numbered 1 to MaxPlaylists and stored under Resources.
            for (int i = 1; i <= Configuration.SystemSettings.MaxPlaylists; i++)
            {
                var playlist = Configuration.ModelBuilder.Create<Playlist>(new { Configuration });
                playlist.Number = i;
                Configuration.Resources.Playlists.Add(playlist);
            }
        }
        /// <summary>
        /// Empty by default, so models without an override get no front panel from this factory.
        /// </summary>
        protected virtual void OnCreateFrontPanel()
        {

        }
    }
}

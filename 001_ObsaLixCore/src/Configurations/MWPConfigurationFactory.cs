/*
 * Sets up a MultiView model with one canvas and an empty front panel, then in Complete adapts the
 * model to the video inputs it has. Complete sets the first output to the default resolution,
 * creates one region per window, sets the window count to the input count and binds windows to
 * inputs, reloads storyboards from an embedded resource and fits them to the output, and then runs
 * the storyboard numbered by the input count. Regions are made from the windows that exist before
 * the window count changes, and they are trimmed to the input count afterwards.
 */
using System.Linq;
using ObsaLix.Core.Model;
using System;
using System.Threading;
using System.IO;
using ObsaLix.Core.Extensions;
using System.Xml.Linq;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Configurations
{
    public class MWPConfigurationFactory : BaseConfigurationFactory
    {
        protected override void OnConfigure()
        {
            Configuration.SystemSettings.Model_Number = "MWP-";
            Configuration.SystemSettings.Model_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Name = Configuration.Variant.Name;
            Configuration.SystemSettings.Software_Version = "V1.405_66.P4 MultiView";
            Configuration.SystemSettings.Software_Date = "Oct 12 2018 14:13:12";
            Configuration.SystemSettings.API_Version = Version.Parse("4.6.10696");
            Configuration.SystemSettings.MaxCanvases = 1;
            Configuration.SystemSettings.MaxLayouts = 1;
        }
        protected override void OnCreateFrontPanel()
        {
            Configuration.FrontPanel = Configuration.ModelBuilder.Create<Model.FrontPanels.FrontPanel>(new { Configuration });
        }
        /// <summary>
        /// Regions come from the windows present before AssignWindowsBasedOnInputs runs, so extra
        /// regions can exist until GeneratorStoryboards trims Configuration.Regions to the input
        /// count.
        /// </summary>
        protected override void OnComplete()
        {
            SetupOutput();
            AssignRegionsBasedOnInputs();
            AssignWindowsBasedOnInputs();
            GeneratorStoryboards();
            ExecuteDefaultStoryboard();
        }

        private void GeneratorStoryboards()
        {

            // Removes the storyboards that OnCreateStoryboards built before the resource set is
            // loaded.
            Configuration.Storyboards.Clear();


            // load the core storyboards
            using (var resolutionStream = ResourcesExtensions.GetFromEmbeddedResource("DefaultStoryboards.xml"))
            {
                var loder = ObjectCreator.Create<CORIOmasterSerializer>();
                var doc = XDocument.Load(resolutionStream); ;
                loder.LoadStoryboards(Configuration, doc.Root, CancellationToken.None);
            }

            // any and all are based on the output resolution
            var resolution = Configuration.AllVideoOutputs.FirstOrDefault()?.Resolution ?? Configuration.ResovleResolution(DefaultResolution);
            var inputCount = Configuration.AllVideoInputs.Count();

            // for each storyboard, determine regions
            foreach (var storyboard in Configuration.Storyboards)
            {
                // A storyboard that turns on more regions than there are inputs is cleared; with 2
                // inputs, a storyboard with 3 regions on is reset before trimming.
                if (storyboard.Regions.Count(r => r.Status == RegionStatus.On) > inputCount)
                {
                    storyboard.Clear();
                }

                // Keeps the first inputCount regions in their current order and removes the rest;
                // with 2 inputs, every region after the second is dropped.
                var keep = storyboard.Regions.Take(inputCount).ToList();
                storyboard.Regions.RemoveAll(r => (!keep.Contains(r)));

                // Keyframes are created after trimming, so only kept regions get animations.
                new MWPRegionStoryboardBuilder(storyboard).CreateKeyframes(resolution.HActive, resolution.VActive);
            }

            // The configuration's own region list is trimmed the same way, keeping the first
            // inputCount entries.
            var keepRegions = Configuration.Regions.Take(inputCount).ToList();
            Configuration.Regions.RemoveAll(r => !keepRegions.Contains(r));
        }
        private void ExecuteDefaultStoryboard()
        {
            // The first canvas's current storyboard is set to the input count, and the storyboard
            // whose Number equals it is evaluated; if none matches, nothing is evaluated.
            int inputCount = Configuration.AllVideoInputs.Count();
            // First throws if the configuration has no canvas.
            Configuration.Canvases.First().StbdCurrent = inputCount;

            var established = Configuration.Storyboards.FirstOrDefault(s => s.Number == inputCount);
            established?.Evaluate(TimeSpan.MaxValue);
        }
        private void SetupOutput()
        {
            // With no video output, nothing is changed.
            var output = Configuration.AllVideoOutputs.FirstOrDefault();
            if (output != null)
            {
                output.Resolution = Configuration.ResovleResolution(DefaultResolution);
            }
        }
        private void AssignWindowsBasedOnInputs()
        {
            var canvas = Configuration.Canvases.First();
            // Windows and inputs are then paired in order until either runs out; each paired
            // window joins the first canvas and takes its input's BestWindowQuality as WDPQ.
            Configuration.Variant.MaxWindows = Configuration.AllVideoInputs.Count();
            Configuration.UpdateWindows();
            var inputEnumerator = Configuration.AllVideoInputs.GetEnumerator();
            var windowEnumerator = Configuration.Windows.GetEnumerator();

            while (inputEnumerator.MoveNext() && windowEnumerator.MoveNext())
            {
                var window = windowEnumerator.Current;
                canvas.WindowList.Add(window);
                window.Input = inputEnumerator.Current;
                window.WDPQ = window.Input.BestWindowQuality;
            }
        }
        private void AssignRegionsBasedOnInputs()
        {
            // Names use consecutive letters formatted through Region.NameFormat, so the first
            // three windows use A, B and C.
            char names = 'A';
            foreach (var window in Configuration.Windows)
            {
                var region = Configuration.ModelBuilder.Create<Region>(new { Configuration });
                region.FullName = string.Format(Region.NameFormat, names++);
                region.VideoSource = window;
                Configuration.Regions.Add(region);
            }
        }
        /// <summary>
        /// The resolution name is resolved for the output and used as the storyboard size fallback.
        /// </summary>
        public string DefaultResolution { get; } = "1920x1080p60";
    }
}

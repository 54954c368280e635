/*
 * Drives the whole program through ProgramHarness against a StandInDevice seeded from a text file.
 * It checks preset and storyboard takes, dashboard input switching, exchanges of multiviewer
 * regions, standby, and the help chooser. Each test writes its own seed to a unique temp path,
 * builds the device from it, and disposes both afterwards. Commands run as a user's clicks do,
 * through RunAsync, and the result is read back from the model, from the device with Get, or from
 * its Received list. Work that a command starts without awaiting it is polled with WaitUntilAsync.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DeviceStandIn;
using MvvmCross.Platform;
using ObsaLix.Core.Contexts.DeviceStates;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.ConfigurationEditor;
using ObsaLix.Core.ViewModels.Dialogs;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>Presets and storyboards, the dashboards, standby and help, from the program's start.</summary>
    public class PresetDashboardJobsTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID name for each test instance keeps each test's seed apart.
        /// </summary>
        private readonly string _seed = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".txt");
        /// <summary>
        /// This field is not readonly because StartConnectedToMwpAsync disposes the device and
        /// replaces it with one built on a rewritten seed.
        /// </summary>
        private StandInDevice _device;

        /// <summary>
        /// The stand-in's seed plus the preset "Morning" that turns Window1 round, and the set
        /// resolution of Window1's input (the wall editor otherwise sizes it from the default 4K
        /// source, whose resolution is not found: the wall editor fails to open).
        /// </summary>
        public PresetDashboardJobsTests()
        {
            // The base seed.txt is read from the test output folder, and the extra lines go after
            // the seed's own lines.
            File.WriteAllLines(_seed, File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "seed.txt")).Concat(new[]
            {
                "Slot2.In1.Set_Resolution = 1920x1080p60",
                "Stbds.Stbd1.Name = \"Morning\"",
                "Stbds.Stbd1.Canvas = Canvas1",
                "Stbds.Stbd1.Kfrms.Kfrm1 = (Window1.RotateDeg,0,90,Linear)",
            }));
            // The device is only built here. The helpers that connect start it, so the help test,
            // which never connects, runs with it unstarted.
            _device = new StandInDevice(seedPath: _seed);
        }

        public void Dispose()
        {
            // The field holds the latest device, which may be the replacement made by
            // StartConnectedToMwpAsync.
            _device.Dispose();
            File.Delete(_seed);
        }

        /// <summary>The program started, and a new MWP configuration made in the configuration editor.</summary>
        private static async Task<MWPDashboardPageViewModel> StartOnNewMwpConfigurationAsync()
        {
            // No device is connected in this helper; the configuration is made offline in the
            // editor.
            var program = new ProgramHarness();
            program.Start();
            // ConfigurationNew leaves Home for the configuration editor, which then becomes the
            // current page read on the next line.
            await ((HomePageViewModel)program.Views.CurrentPage).RunAsync("ConfigurationNew");
            var editor = (ConfigurationEditorPageViewModel)program.Views.CurrentPage;
            // Single() also asserts that the new configurations offer exactly one MWPViewModel.
            editor.Current = editor.Configurations.OfType<MWPViewModel>().Single();
            var slot = editor.Current.SlotViewModels[0];
            // The first slot takes the HDMI 4K input card, and the assertion checks that this
            // leaves the editor without an error before Accept.
            slot.Card = slot.SupportedCards.OfType<HDMI4K2InputCard>().Single();
            Assert.False(editor.HasError);
            // The waiter is registered before Accept runs because WaitForAsync only sees view
            // models shown after the call; a waiter added afterwards could miss the dashboard.
            var landing = program.Views.WaitForAsync<MWPDashboardPageViewModel>();
            await editor.RunAsync("Accept");
            return await landing;
        }

        /// <summary>
        /// The stand-in as a multiviewer instead: an MWP with the HDMI input card, the HDMI output and the S/PDIF
        /// output, 8 windows of which 1 and 2 show in regions A and B, and the storyboards "Single" (window 1 on
        /// the whole output, region B off) and "Dual" (current, A and B side by side); its own firmware version
        /// keeps the client's reply cache of the C3-540's lists apart. Then the program's start, login and Read, and
        /// the landing page's push.
        /// </summary>
        private async Task<MWPDashboardPageViewModel> StartConnectedToMwpAsync()
        {
            // The first device is disposed, and its seed is rewritten in place as the
            // multiviewer's seed.
            _device.Dispose();
            // The filter drops the Slot3 lines, every storyboard line (including the constructor's
            // Morning), and Window9 or any window with a two-digit number, leaving windows 1 to 8.
            // The replacements put Window2 on Canvas1 with input Slot2.In2, list both windows on
            // the canvas and make Stbd2 current. The appended lines add Slot4 and regions A and B,
            // then storyboards Single and Dual, each with its own region settings.
            File.WriteAllLines(_seed, File.ReadAllLines(_seed)
                .Where(l => !l.StartsWith("Slot3.") && !l.StartsWith("Stbds.") && !System.Text.RegularExpressions.Regex.IsMatch(l, @"^Window(9|\d\d)\."))
                .Select(l => l.Replace("C3-540", "MWP-2").Replace("Software_Version = 4.6.0", "Software_Version = 4.6.1")
                              .Replace("Window2.Canvas = NULL", "Window2.Canvas = Canvas1").Replace("Window2.Input = NULL", "Window2.Input = Slot2.In2")
                              .Replace("Window2.WDPQ = 0", "Window2.WDPQ = 2048").Replace("Canvas1.WindowList = Window1", "Canvas1.WindowList = Window1, Window2")
                              .Replace("Canvas1.StbdCurrent = NULL", "Canvas1.StbdCurrent = Stbd2"))
                .Concat(new[]
                {
                    "Slot4.Cardtype = SPDIF 1-OUT", "Slot4.Status = READY", "Slot4.Out1.AudioEnable = On", "Slot4.Out1.AudioMute = Off", "Slot4.Out1.AudioFollowWindow = 1",
                    "RegionA.VideoSource = Window1", "RegionA.Status = On", "RegionA.Width = 50%", "RegionA.Height = 50%", "RegionA.OutXCentre = 25%", "RegionA.OutYCentre = 50%",
                    "RegionB.VideoSource = Window2", "RegionB.Status = On", "RegionB.Width = 50%", "RegionB.Height = 50%", "RegionB.OutXCentre = 75%", "RegionB.OutYCentre = 50%",
                    "Stbds.Stbd1.Name = \"Single\"", "Stbds.Stbd1.Canvas = Canvas1",
                    "Stbds.Stbd1.Kfrms.Kfrm1 = (Window1.CanWidth,500,1920,Linear)", "Stbds.Stbd1.Kfrms.Kfrm2 = (Window1.CanHeight,500,1080,Linear)",
                    "Stbds.Stbd1.Kfrms.Kfrm3 = (Window1.CanXCentre,500,960,Linear)", "Stbds.Stbd1.Kfrms.Kfrm4 = (Window1.CanYCentre,500,540,Linear)",
                    "Stbds.Stbd2.Name = \"Dual\"", "Stbds.Stbd2.Canvas = Canvas1",
                    "Stbds.Stbd2.Kfrms.Kfrm1 = (Window1.CanWidth,500,2048,Linear)", "Stbds.Stbd2.Kfrms.Kfrm2 = (Window1.CanHeight,500,2048,Linear)",
                    "Stbds.Stbd1.Regions.RegionA.Status = On", "Stbds.Stbd1.Regions.RegionA.Width = 100%", "Stbds.Stbd1.Regions.RegionA.Height = 100%",
                    "Stbds.Stbd1.Regions.RegionA.OutXCentre = 50%", "Stbds.Stbd1.Regions.RegionA.OutYCentre = 50%",
                    "Stbds.Stbd1.Regions.RegionB.Status = Off", "Stbds.Stbd1.Regions.RegionB.Width = 50%", "Stbds.Stbd1.Regions.RegionB.Height = 50%",
                    "Stbds.Stbd1.Regions.RegionB.OutXCentre = 75%", "Stbds.Stbd1.Regions.RegionB.OutYCentre = 50%",
                    "Stbds.Stbd2.Regions.RegionA.Status = On", "Stbds.Stbd2.Regions.RegionA.Width = 50%", "Stbds.Stbd2.Regions.RegionA.Height = 50%",
                    "Stbds.Stbd2.Regions.RegionA.OutXCentre = 25%", "Stbds.Stbd2.Regions.RegionA.OutYCentre = 50%",
                    "Stbds.Stbd2.Regions.RegionB.Status = On", "Stbds.Stbd2.Regions.RegionB.Width = 50%", "Stbds.Stbd2.Regions.RegionB.Height = 50%",
                    "Stbds.Stbd2.Regions.RegionB.OutXCentre = 75%", "Stbds.Stbd2.Regions.RegionB.OutYCentre = 50%",
                }).ToList());
            // The new device reads the rewritten seed and is started at once, before the program
            // connects.
            _device = new StandInDevice(seedPath: _seed);
            _device.Start();
            // The generic overload waits for the dashboard rather than the wall editor, since this
            // seed lands there.
            var page = await new ProgramHarness().StartConnectedAndReadAsync<MWPDashboardPageViewModel>();
            // The page pushes and, at the push's end, takes the current storyboard again; a take made while it pushes
            // is not taken. (Not EndBatch: the batch counter is static, and a push an earlier test left waiting holds it.)
            await WaitUntilAsync(() => _device.Received.Contains("Preset.Take = 2") && Mvx.Resolve<IDeviceManagerService>().DeviceContext.State is DeviceLoggedInState);
            return page;
        }

        /// <summary>
        /// The program started, then the user's login to the stand-in (whose address the settings
        /// keep from an earlier login) and Read; returns on the landing page.
        /// </summary>
        private async Task<ProgramHarness> StartConnectedAsync()
        {
            // The harness is made first because its constructor resets the shared container.
            var program = new ProgramHarness();
            _device.Start();
            await program.StartConnectedAndReadAsync();
            return program;
        }

        /// <summary>Waits up to 5 s for what a command started without awaiting it.</summary>
        private static async Task WaitUntilAsync(Func<bool> condition)
        {
            // There are 50 tries 100 ms apart, so the condition is checked up to 51 times. The
            // final Assert turns a condition still false after about 5 s into a failure instead of
            // returning quietly.
            for (var i = 0; i < 50 && !condition(); i++)
                await Task.Delay(100);
            Assert.True(condition());
        }

        /// <summary>
        /// Single() requires exactly one header among all the view models shown so far.
        /// </summary>
        private static HeaderViewModel Header(ProgramHarness program) => program.Views.Shown.OfType<HeaderViewModel>().Single();

        [Fact]
        public async Task RecordedRotationIsTakenPlayedOnTheDeviceAndItsKeyframeRemoved()
        {
            // This seed lands on the wall editor, so the current page is cast to it.
            var program = await StartConnectedAsync();
            var page = (WallEditorPageViewModel)program.Views.CurrentPage;
            var wall = page.CurrentVideoWall;

            wall.ShowTimelineEditor = true;
            var editor = wall.StoryboardTimelineEditorViewModel;
            // Number 2 keeps the recording apart from the Morning storyboard that the constructor
            // put at Stbd1.
            editor.SelectedItem = editor.StoryboardViewModels.Single(s => s.Storyboard.Number == 2);
            var storyboard = editor.SelectedItem.Storyboard;
            storyboard.Name = "Evening";
            // The rotation set between enabling and disabling recording becomes the storyboard's
            // single animation, on RotateDeg.
            wall.RecordingEnabled = true;
            wall.Sources.Single().Rotation = 180;
            wall.RecordingEnabled = false;

            var animation = Assert.Single(storyboard.Animations);
            Assert.Equal("RotateDeg", animation.TargetProperty);
            // Take stores the recorded keyframe, 0 to 180 and Linear, in Stbd2 without playing it:
            // Window1 still reads 0.
            await page.RunAsync("Take");
            Assert.Equal("(Window1.RotateDeg,0,180,Linear)", _device.Get("Stbds.Stbd2.Kfrms.Kfrm1"));
            Assert.Equal("0", _device.Get("Window1.RotateDeg"));

            // Play runs the storyboard on the device: Window1 ends at 180 and Stbd2 becomes the
            // canvas's current storyboard. The model's StbdCurrent follows later, so the test
            // waits for it.
            await editor.SelectedItem.RunAsync("Play");
            Assert.Equal("180", _device.Get("Window1.RotateDeg"));
            Assert.Equal("Stbd2", _device.Get("Canvas1.StbdCurrent"));
            await WaitUntilAsync(() => wall.WallCanvas.StbdCurrent == 2);

            // RemoveKeyFrame acts on the selected animation and keyframe, so both are set first.
            storyboard.SelectedKeyframeAnimation = animation;
            storyboard.SelectedKeyFrame = animation.Keyframes[0];
            await editor.SelectedItem.RunAsync("RemoveKeyFrame");
            Assert.Empty(animation.Keyframes);
        }

        [Fact]
        public async Task PresetManagementListsTakesAndDeletesPresets()
        {
            var program = await StartConnectedAsync();
            // PresetManagement leaves the wall editor for the preset page, where Morning, from the
            // constructor's seed lines, must be the only preset.
            await ((WallEditorPageViewModel)program.Views.CurrentPage).RunAsync("PresetManagement");
            var page = Assert.IsType<PresetManagmentViewModel>(program.Views.CurrentPage);
            var morning = Assert.Single(page.Presets);
            Assert.Equal("Morning", morning.Name);

            // Taking the preset marks it active and also plays it on the device: Window1 turns to
            // 90 and Stbd1 becomes current.
            await page.RunAsync("TakePreset", morning);
            Assert.Same(morning, page.PresetManagerProvider.ActivePreset);
            Assert.Equal("90", _device.Get("Window1.RotateDeg"));
            Assert.Equal("Stbd1", _device.Get("Canvas1.StbdCurrent"));

            // Deleting the active preset empties the list and clears ActivePreset. The device is
            // checked only after the wall editor has sent the configuration.
            await page.RunAsync("DeletePreset", morning);
            Assert.Empty(page.Presets);
            Assert.Null(page.PresetManagerProvider.ActivePreset);
            // Back on the wall, the editor resumes immediate mode and sends the configuration.
            await Header(program).RunAsync("GoWallEditor");
            // The last progress dialog shown is the send, and awaiting it ensures the device holds
            // the result before Get reads it.
            await program.Dialogs.Shown.OfType<ProgressDialogViewModel>().Last().WaitForCompletionAsync();
            Assert.Null(_device.Get("Stbds.Stbd1.Name"));
            // The display nobody edited is not sent.
            Assert.DoesNotContain(_device.Received, c => c.StartsWith("Slot1.Out1.WidthInLayout"));
        }

        [Fact]
        public async Task DashboardRecallsAPresetOnTheDevice()
        {
            // An unnamed storyboard on the same canvas is no preset.
            _device.Set("Stbds.Stbd2.Canvas", "Canvas1");
            var program = await StartConnectedAsync();
            // Even with Synchronised mode, the asserts below show SelectPreset reaching the device
            // without a Take, unlike the input switch in the next test.
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DashboardExecutionMode = DashboardExecutionMode.Synchronised;
            await Header(program).RunAsync("GoDashboard");
            // The dashboard's presets and sources are on the page's SelectedDashboardViewModel,
            // not on the page itself.
            var dashboard = ((DashboardPageViewModel)program.Views.CurrentPage).SelectedDashboardViewModel;
            var morning = Assert.Single(dashboard.Presets);

            await dashboard.RunAsync("SelectPreset", morning);

            // The recall shows three ways: the preset marked Current, the model's window at 90,
            // and the device's Window1 rotation and current storyboard.
            Assert.Equal(PresetState.Current, morning.CurrentState);
            Assert.Equal(90, dashboard.Sources.Single().Window.RotateDeg);
            Assert.Equal("90", _device.Get("Window1.RotateDeg"));
            Assert.Equal("Stbd1", _device.Get("Canvas1.StbdCurrent"));
        }

        [Fact]
        public async Task DashboardSwitchesAWindowsInputOnTakeThenAtOnce()
        {
            var program = await StartConnectedAsync();
            Mvx.Resolve<IApplicationService>().ApplicationSettings.DashboardExecutionMode = DashboardExecutionMode.Synchronised;
            await Header(program).RunAsync("GoDashboard");
            var page = (DashboardPageViewModel)program.Views.CurrentPage;
            var window = page.SelectedDashboardViewModel.Sources.Single();
            // The window's inputs are found by their Alias, not by slot.
            var camera = window.Inputs.Single(i => i.Input.Alias == "Camera");

            // In Synchronised mode the selection is only staged: CurrentState is 0 and the device
            // keeps Slot2.In1 until Take sends Slot2.In2.
            await window.RunAsync("SelectInput", camera);
            Assert.Equal(0, camera.CurrentState);
            Assert.Equal("Slot2.In1", _device.Get("Window1.Input"));
            await page.SelectedDashboardViewModel.RunAsync("Take");
            Assert.Equal("Slot2.In2", _device.Get("Window1.Input"));

            // In immediate mode a selection goes out without a Take. The command does not await
            // the send, so the test polls until the device shows Slot2.In1, with CurrentState 1.
            page.IsInImmediateMode = true;
            var laptop = window.Inputs.Single(i => i.Input.Alias == "Laptop");
            await window.RunAsync("SelectInput", laptop);
            Assert.Equal(1, laptop.CurrentState);
            await WaitUntilAsync(() => _device.Get("Window1.Input") == "Slot2.In1");
        }

        [Fact]
        public async Task MwpDashboardTakesAStoryboard()
        {
            // Offline, the new configuration's dashboard starts with Dual loaded and also offers
            // Single.
            var storyboards = (await StartOnNewMwpConfigurationAsync()).StoryBoardsViewModel;
            Assert.Equal("Dual", storyboards.LoadedStoryboardViewModel.Storyboard.Name);
            var single = storyboards.StoryboardViewModels.Single(s => s.Storyboard.Name == "Single");

            await single.RunAsync("Take");

            Assert.Same(single, storyboards.LoadedStoryboardViewModel);
            // The canvas, its region A and A's window follow: Single shows A on the whole 1920x1080 output.
            Assert.Equal(single.Storyboard.Number, storyboards.Canvas.StbdCurrent);
            // Index 0 is region A and index 1 is region B.
            var regions = Mvx.Resolve<IConfigurationService>().Configuration.Regions;
            // Width 1.0 is the whole output as a fraction, and A's window fills the 1920 by 1080
            // canvas.
            Assert.Equal((1.0, 1920, 1080), (regions[0].Width, regions[0].VideoSource.CanWidth, regions[0].VideoSource.CanHeight));
            // Single turns off region B, which Dual showed; Dual shows it again.
            Assert.Equal(new[] { RegionStatus.On, RegionStatus.Off }, regions.Select(r => r.Status));
            await storyboards.StoryboardViewModels.Single(s => s.Storyboard.Name == "Dual").RunAsync("Take");
            Assert.Equal(new[] { RegionStatus.On, RegionStatus.On }, regions.Select(r => r.Status));
        }

        [Fact]
        public async Task MwpDashboardTakesAStoryboardAndExchangesRegionsOnTheDevice()
        {
            // Unlike the offline test above, this one talks to the device, which has already
            // pushed the configuration and taken Dual again.
            var page = await StartConnectedToMwpAsync();
            var storyboards = page.StoryBoardsViewModel;
            Assert.Equal("Dual", storyboards.LoadedStoryboardViewModel.Storyboard.Name);
            var single = storyboards.StoryboardViewModels.Single(s => s.Storyboard.Name == "Single");
            var window1 = Mvx.Resolve<IConfigurationService>().Configuration.Windows.First();

            // Take sends Stbd1 to the device at once. The model follows later, when Stbd1's
            // keyframes bring Window1's width from 500 to 1920, hence the wait.
            await single.RunAsync("Take");
            Assert.Equal("Stbd1", _device.Get("Canvas1.StbdCurrent"));
            await WaitUntilAsync(() => storyboards.LoadedStoryboardViewModel == single && window1.CanWidth == 1920);
            Assert.Equal(1, storyboards.Canvas.StbdCurrent);

            // The regions follow on the device and in the model: Single shows region A alone, on the whole output.
            var regionA = page.RegionsViewModel.Regions[0];
            var regionB = page.RegionsViewModel.Regions[1];
            // The device now has RegionA at 100% and RegionB Off, as Stbd1's region lines set
            // them, and the model follows with Width 1.0.
            Assert.Equal(("100%", "Off"), (_device.Get("RegionA.Width"), _device.Get("RegionB.Status")));
            await WaitUntilAsync(() => regionA.Region.Width == 1.0 && regionB.Region.Status == RegionStatus.Off);
            var windowB = regionB.VideoSource;
            // Choosing B's window for region A swaps the two sources: first on the device, then in
            // the model.
            await regionA.RunAsync("SelectVideoSource", windowB.Number);
            await WaitUntilAsync(() => _device.Get("RegionA.VideoSource") == "Window2" && _device.Get("RegionB.VideoSource") == "Window1");
            await WaitUntilAsync(() => regionA.VideoSource == windowB && regionB.VideoSource == window1);
        }

        [Fact]
        public async Task MwpDashboardExchangesRegionSourcesAndShowsSettings()
        {
            // This runs offline, since the settings pane and the source exchange need no device.
            var page = await StartOnNewMwpConfigurationAsync();
            var properties = page.PropertiesViewModel;
            var regionA = page.RegionsViewModel.Regions[0];
            var regionB = page.RegionsViewModel.Regions[1];
            var windowA = regionA.VideoSource;

            // ShowSettings on region B selects B's window in the properties pane and opens the
            // pane.
            await regionB.RunAsync("ShowSettings");
            Assert.Same(regionB.VideoSource, ((EditorItem)properties.SelectedVideoSource).Item);
            Assert.True(properties.ShowPropertiesPane);

            // Region A is to show B's window: the two regions exchange their sources, and the settings stay on region A.
            var windowB = regionB.VideoSource;
            // Region A is expanded first; picking a source collapses it again, as the IsExpanded
            // check shows.
            await regionA.RunAsync("Expand");
            await regionA.RunAsync("SelectVideoSource", windowB.Number);
            Assert.False(regionA.IsExpanded);
            Assert.Equal((windowB, windowA), (regionA.VideoSource, regionB.VideoSource));
            // The pane follows the source, so it now shows windowB, which region A displays.
            Assert.Same(windowB, ((EditorItem)properties.SelectedVideoSource).Item);

            // The S/PDIF output's settings take the pane's selection from the window, then
            // HideSettings closes the pane.
            await page.OutputsViewModel.SPDIFOutputViewModel.RunAsync("ShowOutputSettings");
            Assert.Same(page.OutputsViewModel.SPDIFOutputViewModel.Output, properties.SelectedVideoSource);
            await properties.RunAsync("HideSettings");
            Assert.False(properties.ShowPropertiesPane);
        }

        [Fact]
        public async Task StandbyOnAndOffFollowTheDevicesSystemEvents()
        {
            var program = await StartConnectedAsync();
            var header = Header(program);
            var settings = Mvx.Resolve<IConfigurationService>().Configuration.SystemSettings;

            // The first toggle only asks for confirmation, and EnterStandby then puts the device
            // into standby.
            await header.RunAsync("ToggleStandbyMode");
            Assert.True(header.ShowConfirmStandby);
            await header.RunAsync("EnterStandby");
            // The model's StandbyMode follows the device's event rather than changing at once,
            // hence the wait.
            await WaitUntilAsync(() => settings.StandbyMode == StandbyMode.On);
            Assert.Equal("On", _device.Get("System.StandbyMode"));

            // Leaving standby needs no confirmation: the toggle alone brings the device back to
            // Off.
            await header.RunAsync("ToggleStandbyMode");
            await WaitUntilAsync(() => settings.StandbyMode == StandbyMode.Off);
            Assert.Equal("Off", _device.Get("System.StandbyMode"));
            // Each transition shows its own progress dialog, in order.
            Assert.Equal(new[] { "Entering standby", "Exiting standby" },
                program.Dialogs.Shown.OfType<ProgressDialogViewModel>().Select(d => d.Title).Where(t => t.Contains("standby")));
            // After both transitions the connection is still in the logged-in state.
            Assert.IsType<DeviceLoggedInState>(Mvx.Resolve<IDeviceManagerService>().DeviceContext.State);
        }

        [Fact]
        public async Task HelpChooserClosesAndAMissingDocumentOpensNothing()
        {
            // The program is only started here; no device is connected.
            var program = new ProgramHarness();
            program.Start();
            var header = Header(program);
            // No help document exists in the working folder, so choosing one has nothing to open.
            Assert.False(File.Exists("ObsaLix_Help\\Default.htm"));
            // With no device, Standby can't be pressed.
            Assert.False(header.Commands["ToggleStandbyMode"].CanExecute(null));

            // GoHelp shows the chooser, and GoHelpCG closes it even though its document is
            // missing.
            await header.RunAsync("GoHelp");
            Assert.True(header.ShowChooseHelp);
            await header.RunAsync("GoHelpCG");
            Assert.False(header.ShowChooseHelp);
        }
    }
}

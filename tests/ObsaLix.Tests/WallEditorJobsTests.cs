/*
 * These xUnit tests drive the wall editor's view models end to end through a ProgramHarness. Each
 * test starts either from a configuration file written to a temporary path or from a StandInDevice
 * reached through the login and connect dialogs. The tests then act as the editor view would: they
 * drop outputs and windows, publish selection messages and run named commands. They assert on the
 * configuration model, on the dialogs and views shown, or on values read back from the device.
 * xUnit builds a new instance per test, so the file, device and harness fields belong to one test,
 * and Dispose cleans them up.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DeviceStandIn;
using MvvmCross.Platform;
using MvvmCross.Plugins.Messenger;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Equipment;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.ViewModels;
using ObsaLix.Core.ViewModels.Audio;
using ObsaLix.Core.ViewModels.Dialogs;
using ObsaLix.Core.ViewModels.Equipment;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The wall editor's jobs, on a configuration file and on the device stand-in's configuration.</summary>
    public class WallEditorJobsTests : IDisposable
    {
        /// <summary>
        /// A fresh GUID per test instance gives each test its own .cmc file, so tests never read
        /// each other's configuration.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cmc");
        /// <summary>
        /// Only StartOnDeviceAsync sets this; offline tests leave it null.
        /// </summary>
        private StandInDevice _device;
        /// <summary>
        /// Set by both start helpers; the tests reach the started program's dialogs and views
        /// through it.
        /// </summary>
        private ProgramHarness _program;

        /// <summary>
        /// xUnit calls this after each test, whichever helper started it.
        /// </summary>
        public void Dispose()
        {
            // The null-conditional call skips offline tests, which never create a device.
            _device?.Dispose();
            // On-device tests never write the file; File.Delete does not throw for a missing file,
            // so this line serves both kinds of test.
            File.Delete(_file);
        }

        /// <summary>A C3-540 file with a 4-output HDMI card, a 2-input DVI card and a 1-output 4K card, the program started on it.</summary>
        private async Task<WallEditorPageViewModel> StartOfflineAsync()
        {
            // This harness is built and discarded without being started; the Mvx.Resolve calls
            // below come after it, and the program under test is the second harness built further
            // down.
            new ProgramHarness();
            // The product variant's configuration is cast to CORIOmaster for its Slots and
            // ModelBuilder; slots 0, 1 and 2 receive the three cards named in the summary.
            var configuration = (CORIOmaster)new C3540ProductServiceVariant().CreateConfiguration();
            configuration.Name = "Lobby";
            configuration.Slots[0].Card = configuration.ModelBuilder.Create<HDMI2K4OutputCard>(new { configuration });
            configuration.Slots[1].Card = configuration.ModelBuilder.Create<DVIU2InputCard>(new { configuration });
            configuration.Slots[2].Card = configuration.ModelBuilder.Create<HDMI4K1OutputCard>(new { configuration });
            // The configuration is loaded into the service and then saved to _file, so the started
            // program reads it back from disk.
            await Mvx.Resolve<IConfigurationService>().LoadAsync(configuration);
            await Mvx.Resolve<IConfigurationService>().SaveAsync(_file);

            _program = new ProgramHarness();
            // The wait is registered before Start so that a page shown during start-up can be
            // caught; awaiting it after Start returns that page.
            var page = _program.Views.WaitForAsync<WallEditorPageViewModel>();
            _program.Start(_file);
            return await page;
        }

        /// <summary>The program started, logged in to the stand-in from Home, its configuration read.</summary>
        private async Task<WallEditorPageViewModel> StartOnDeviceAsync()
        {
            // The device is started before the program so that it is up before Connect is run
            // below.
            _device = new StandInDevice();
            _device.Start();
            _program = new ProgramHarness();
            _program.Start();
            _program.Dialogs.Answer = async d =>
            {
                if (d is LoginToDeviceDialogViewModel login)
                {
                    login.Host = "127.0.0.1";
                    login.Username = StandInDevice.DefaultUser;
                    login.Password = StandInDevice.DefaultPassword;
                    await login.RunAsync("Login");
                }
                else if (d is ConnectToDeviceDialogViewModel connect)
                    await connect.RunAsync("Read");
            };
            var page = _program.Views.WaitForAsync<WallEditorPageViewModel>();
            // Connect is started but not awaited until the editor page has appeared; both tasks
            // are awaited afterwards, so a failure in either still fails the test.
            var connecting = ((HomePageViewModel)_program.Views.CurrentPage).RunAsync("Connect");
            var shown = await page;
            await connecting;
            return shown;
        }

        /// <summary>Drops the output, then a window for the input, in the middle of the editor (the drag and drop of the trays).</summary>
        private static (EditorItem, EditorItem) AddDisplayAndWindow(VideoWallViewModel wall)
        {
            // Both drops land at (100000, 100000) in editor units, using the first available
            // output and the first input; the last Displays and Sources entries are returned as
            // the newly added items.
            wall.GetNewOutput(wall.AvailableOutputs[0], 100000, 100000);
            wall.GetNewWindowforInput(wall.Inputs[0], 100000, 100000);
            return (wall.Displays.Last(), wall.Sources.Last());
        }

        /// <summary>A click on the items, as the editor view sends it.</summary>
        private static void Select(params EditorItem[] items) =>
            Mvx.Resolve<IMvxMessenger>().Publish(new EditorItemSelectionChangedMessage(items[0], SelectionChangedAction.Add, null, items.ToList()));

        /// <summary>Waits past the 300 ms that group quick edits into one undo step.</summary>
        private static Task EditSettlesAsync() => Task.Delay(500);

        [Fact]
        public async Task PickTheWallThenAddADisplayAndAWindow()
        {
            // The file-based start leaves the first wall current; the test then switches to the
            // second wall.
            var page = await StartOfflineAsync();
            var configuration = Mvx.Resolve<IConfigurationService>().Configuration;

            // Picking a wall in the page is mirrored in the configuration's selection state as an
            // index: VideoWalls[1] gives 1.
            page.CurrentVideoWall = page.VideoWalls[1];
            Assert.Equal(1, configuration.SelectionState.SelectedVideoWallIndex);
            var wall = page.CurrentVideoWall;
            // ToggleNewDisplays turns on ShowingNewDisplay.
            await wall.RunAsync("ToggleNewDisplays");
            Assert.True(wall.ShowingNewDisplay);

            var output = wall.AvailableOutputs[0];
            wall.GetNewOutput(output, 100000, 100000);
            var input = wall.Inputs[0];
            wall.GetNewWindowforInput(input, 100000, 100000);

            // The dropped output becomes the layout's only output. It keeps its default equipment
            // name and has a positive physical width.
            Assert.Same(output, wall.WallLayout.OutputList.Single());
            Assert.Equal(output.DefaultEquipmentName, output.Equipment);
            Assert.True(output.PhysicalWidth > 0);
            var window = wall.WallCanvas.WindowList.Single();
            Assert.Same(input, window.Input);
            Assert.Same(wall.WallCanvas, window.Canvas);
            // The best quality left on this wall up to the input's wish.
            Assert.Equal(input.DesiredWindowQuality, window.WDPQ);
            // The window's editor width equals the width of the inventory source whose DeviceName
            // matches the input's Equipment; Single fails if none or several match.
            Assert.Equal(Mvx.Resolve<IEquipmentManagerService>().SourcesInventory.Single(s => s.DeviceName == input.Equipment).Width, wall.Sources.Single().Width);
            // Placing a window on the wall uses some bandwidth, so the used value is above zero.
            Assert.True(wall.UsedBandwithValue > 0);

            // Once every window is on a wall, a further drop adds none.
            while (configuration.NextFreeWindowFor(wall.WallCanvas) != null)
                wall.GetNewWindowforInput(input, 100000, 100000);
            // The loop above keeps dropping the same input until NextFreeWindowFor returns null.
            // The count is then taken so that one more drop can be shown to add nothing.
            var windows = wall.WallCanvas.WindowList.Count;
            wall.GetNewWindowforInput(input, 100000, 100000);
            Assert.Equal(windows, wall.WallCanvas.WindowList.Count);

            // An output on no wall yet (no pixel pitch) keeps its canvas size and centre when its resolution changes.
            var spare = (VideoOutputConnector)wall.AvailableOutputs[0];
            // A width of 960000 with a centre of 480000 puts the output's left edge at 0 in
            // microns, since 480000 is half of 960000.
            spare.PhysicalWidth = 960000;
            spare.PhysicalCenterX = 480000;
            // The canvas centre is read before the resolution changes so it can be compared
            // afterwards.
            var centre = spare.CanvasCenterX;
            // This picks the first resolution with a positive HActive that differs from the
            // current one, so the change is real.
            spare.Resolution = configuration.Resources.Resolutions.First(r => r.HActive > 0 && r != spare.Resolution);
            // After the change, the canvas width equals the new HActive and the canvas centre
            // keeps its earlier value.
            Assert.Equal((spare.Resolution.HActive, centre), (spare.CanvasWidth, spare.CanvasCenterX));

            // An HQ window's height pairs with its width as EHQ's does.
            window.WDPQ = 1024;
            // A WDPQ of 1024 yields 1024 by 640, a ratio of 1.6.
            Assert.Equal((1024, 640), (window.HorzontalQuality, window.VerticalQuality));

            // A bezel reads back as written, and in canvas points a display's outer size takes its bezels in too.
            var (display, mode) = (wall.Displays.Single(), wall.EditorPixelMode);
            // The bezel is written and read back in physical mode; writing it to itself sends it
            // through the setter.
            wall.EditorPixelMode = PixelMode.Physical;
            output.BezelLeft = output.BezelLeft;
            var physicalBezel = output.PhysicalBezelLeft;
            // In canvas mode the outer width is compared with the width plus both bezels.
            wall.EditorPixelMode = PixelMode.Canvas;
            var (outer, expected) = (display.WidthWithBezels, display.Width + display.BezelLeft + display.BezelRight);
            // Both values are held in locals so the editor's pixel mode can be restored before the
            // asserts run.
            wall.EditorPixelMode = mode;
            Assert.Equal(10000, physicalBezel);
            Assert.Equal(expected, outer);
        }

        [Fact]
        public async Task MoveResizeRotateLockHideAndRelabelAWindow()
        {
            // Each test below works on the first wall, the current one after the file-based start.
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var (_, item) = AddDisplayAndWindow(wall);
            var window = (Window)item.Item;
            // The selection message makes this item the target of the wall's TopLeftX,
            // WidthWithBezels and ItemRotation setters.
            Select(item);
            // The centre is recorded in display pixels, while the editor position works in
            // microns.
            var centre = window.CanXCentre;

            // Ten display pixels to the right (the editor works in microns).
            wall.TopLeftX = item.Left + (int)(10 * window.WallXPixelSize);
            // The left edge moved by ten times WallXPixelSize microns. With a pixel size of 500
            // that is 5000 microns, and the window's centre moves by exactly 10 pixels.
            Assert.Equal(centre + 10, window.CanXCentre);
            // Only the width is set here; the height assert below, rounded to whole units, checks
            // that the aspect ratio carries the change over to the height.
            wall.WidthWithBezels = item.WidthWithBezels / 2;
            wall.ItemRotation = 45;
            window.Alias = "Lectern";

            Assert.Equal(window.PhysicalWidth, item.Width);
            Assert.Equal(item.Width * item.AspectRatio, item.Height, 0);
            Assert.Equal(45, window.RotateDeg);
            Assert.Equal("Lectern", item.Alias);
            // An alias in use elsewhere is refused, also when typed twice: shown once with its error, then the window's own.
            var taken = wall.Inputs[0].Alias;
            window.Alias = taken;
            window.Alias = taken;
            Assert.Equal(taken, window.Alias);
            Assert.Equal("Lectern", window.Alias);

            // A label longer than 20 characters is refused and the window keeps its label.
            item.WindowLabel.LabelText = "Main";
            // This text is 28 characters long, over the 20 allowed, so "Main" stays as the label
            // and the label's view model reports an error.
            item.WindowLabel.LabelText = "A label that is far too long";
            Assert.Equal("Main", window.LabelText);
            Assert.True(item.WindowLabel.HasErrors);

            // A locked or hidden item leaves the selection and cannot be picked again.
            item.Locked = true;
            // Locking the only selected item empties the selection. With the one window locked,
            // AllSourcesLocked is true.
            Assert.Empty(wall.SelectedItems);
            Assert.True(wall.AllSourcesLocked);
            item.Locked = false;
            // The item is unlocked again so that hiding it alone is what keeps SelectAll from
            // picking it.
            item.Visible = false;
            await wall.RunAsync("SelectAll");
            Assert.DoesNotContain(item, wall.SelectedItems);
            Assert.False(wall.AllSourcesVisible);
        }

        [Fact]
        public async Task AlignDistributeMatchSizeAndCentreSelectedItems()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var (display, first) = AddDisplayAndWindow(wall);
            // A second window for Inputs[1] gives the align commands two items to work on.
            wall.GetNewWindowforInput(wall.Inputs[1], 100000, 100000);
            var second = wall.Sources.Last();
            Select(first);
            // With only the first window selected, it is moved 300000 to the left and halved in
            // width, so the two windows differ before they are aligned.
            wall.TopLeftX = first.Left - 300000;
            wall.WidthWithBezels = first.Width / 2;
            await wall.RunAsync("DeSelectAll");

            // Both windows are published in one Add message, which enables the align and
            // distribute commands.
            Select(first, second);
            Assert.True(wall.IsAlignAndDistributeEnabled);
            await wall.RunAsync("AlignLeft");
            Assert.Equal(first.Left, second.Left);
            // MatchSize gives the second window the first one's width and height.
            await wall.RunAsync("MatchSize");
            Assert.Equal((first.Width, first.Height), (second.Width, second.Height));
            await wall.RunAsync("MoveToCenter");
            // MoveToCenter centres each item on x = 0. An item 400000 wide ends with its left edge
            // at -200000.
            Assert.All(new[] { first, second }, i => Assert.Equal(-i.Width / 2, i.Left));

            // This is an Add with only the display. The centre list below reads three entries, so
            // the display joins the two selected windows.
            Select(display);
            // These shifts (-400000, +400000, +100000) make the three centres uneven before they
            // are distributed.
            display.SetLeft(display.Left - 400000);
            second.SetLeft(second.Left + 400000);
            first.SetLeft(first.Left + 100000);
            await wall.RunAsync("DistributeCenter");
            // Centres are measured from LeftNoBezel plus half the width, then sorted.
            var centres = wall.SelectedItems.Select(i => i.LeftNoBezel + i.Width / 2).OrderBy(c => c).ToList();
            // After DistributeCenter the middle centre sits at the midpoint of the outer two,
            // allowing 1 unit for integer rounding.
            Assert.InRange(centres[1], (centres[0] + centres[2]) / 2 - 1, (centres[0] + centres[2]) / 2 + 1);
        }

        [Fact]
        public async Task ZoomInOutAndFit()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            AddDisplayAndWindow(wall);
            ZoomToFitChangedMessage fit = null;
            // The handler keeps the last fit message. The token is held in a local because the
            // messenger's subscription depends on its token.
            var token = Mvx.Resolve<IMvxMessenger>().Subscribe<ZoomToFitChangedMessage>(m => fit = m);
            var zoom = wall.Zoom;

            await wall.RunAsync("ZoomIn");
            // One ZoomIn divides the zoom by 0.7; for example 0.49 becomes 0.7.
            Assert.Equal(zoom / 0.7, wall.Zoom, 6);
            await wall.RunAsync("ZoomIn");
            // The second step lands on exactly 1, and one ZoomOut from there gives 0.7.
            Assert.Equal(1, wall.Zoom);
            await wall.RunAsync("ZoomOut");
            Assert.Equal(0.7, wall.Zoom, 6);
            await wall.RunAsync("ZoomToFit");
            var boxes = wall.Displays.Concat(wall.Sources).Select(i => i.GetBoundingBox(false)).ToList();
            // The fit message's left equals the smallest bounding-box left, and its top plus
            // height equals the largest bottom, both as integers.
            Assert.Equal(((int)boxes.Min(b => b.Left), (int)boxes.Max(b => b.Bottom)), (fit.Left, fit.Top + fit.Height));
        }

        [Fact]
        public async Task SelectDeselectUndoAndRedo()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var (display, window) = AddDisplayAndWindow(wall);
            // Waiting here keeps the drops out of the undo step that the later move records.
            await EditSettlesAsync();

            await wall.RunAsync("SelectAll");
            // SelectAll selects both the display and the window, in that order, and marks each as
            // selected.
            Assert.Equal(new[] { display, window }, wall.SelectedItems);
            Assert.True(window.IsSelected);
            await wall.RunAsync("DeSelectAll");
            Assert.Empty(wall.SelectedItems);
            Assert.False(window.IsSelected);
            Select(window);
            // SelectAll also works from a one-item selection and yields both items.
            await wall.RunAsync("SelectAll");
            Assert.Equal(2, wall.SelectedItems.Count);
            await wall.RunAsync("DeSelectAll");

            Select(window);
            var left = window.Left;
            wall.TopLeftX = left + 200000;
            // Waiting past the grouping window makes the 200000 move an undo step of its own.
            await EditSettlesAsync();
            Assert.Equal(left + 200000, window.Left);

            // Undo puts the window back at its old left edge and selects it again; Redo moves it
            // back to the new place.
            await wall.RunAsync("Undo");
            Assert.Equal(left, window.Left);
            Assert.Same(window, wall.SelectedItem);
            await wall.RunAsync("Redo");
            Assert.Equal(left + 200000, window.Left);
        }

        [Fact]
        public async Task DeletingAWindowThatAPresetUsesAsksFirst()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var dialogs = _program.Dialogs;
            var (display, item) = AddDisplayAndWindow(wall);
            var window = (Window)item.Item;
            // A preset recorded earlier on this wall moves the window.
            var configuration = wall.Configuration;
            // The configuration's first storyboard serves as the preset and is placed on this
            // wall's canvas.
            var preset = configuration.Storyboards[0];
            preset.Name = "Opening";
            preset.Canvas = wall.WallCanvas;
            var keyframe = configuration.ModelBuilder.Create<Keyframe>(With.Parameters.Create(configuration));
            // The keyframe's string names the window's CanWidth through its FullName, so the
            // preset refers to this window.
            keyframe.StringList = $"({window.FullName}.CanWidth,1000,960,Linear)";
            preset.Animations.Add(keyframe);

            var answer = "Negative";
            // The lambda captures the local answer, so changing it below changes the reply to the
            // next dialog.
            dialogs.Answer = d => d.RunAsync(answer);
            // Answered "Negative", the delete keeps both the window and the preset's keyframe.
            await item.RunAsync("DeleteItem");
            Assert.Contains(window, wall.WallCanvas.WindowList);
            Assert.Equal(1, preset.Animations.Count);

            answer = "Affirmative";
            // Answered "Affirmative", this second question deletes the window. It also removes the
            // keyframe, leaves the window on NoCanvas and empties Sources.
            await item.RunAsync("DeleteItem");
            Assert.Equal(2, dialogs.Shown.Count);
            Assert.DoesNotContain(window, wall.WallCanvas.WindowList);
            Assert.Equal(0, preset.Animations.Count);
            Assert.Same(Canvas.NoCanvas, window.Canvas);
            Assert.Empty(wall.Sources);

            // A display goes without asking.
            await display.RunAsync("DeleteItem");
            Assert.Empty(wall.WallLayout.OutputList);
            Assert.Equal(2, dialogs.Shown.Count);
        }

        [Fact]
        public async Task TakeSendsTheEditedWallToTheDevice()
        {
            var page = await StartOnDeviceAsync();
            var wall = page.CurrentVideoWall;
            var item = wall.Sources.Single();
            var window = (Window)item.Item;
            Select(item);
            wall.TopLeftX = item.Left + (int)(10 * window.WallXPixelSize);
            window.Alias = "Lectern";
            // Before Take the edits are local only, and the device still reports its own alias.
            Assert.Equal("MainWindow", _device.Get("Window1.Alias"));

            Assert.True(page.CanExecuteTake);
            // Take sends the edited wall, and the device then reports the new alias and centre.
            await page.RunAsync("Take");

            Assert.Equal("Lectern", _device.Get("Window1.Alias"));
            Assert.Equal("2058", _device.Get("Window1.CanXCentre"));
            // The last dialog shown during Take is a progress dialog.
            Assert.IsType<ProgressDialogViewModel>(_program.Dialogs.Shown.Last());
        }

        [Fact]
        public async Task ImmediateModeSendsEditsCutToBlackAndTestPatternAsTheyAreMade()
        {
            var page = await StartOnDeviceAsync();
            var wall = page.CurrentVideoWall;
            var window = (Window)wall.Sources.Single().Item;

            // Entering immediate mode sends the configuration first (its progress dialog closes when done).
            wall.IsInImmediateMode = true;
            // The test waits for the progress dialog shown on entering immediate mode to finish
            // before making edits.
            await _program.Dialogs.Shown.OfType<ProgressDialogViewModel>().Last().WaitForCompletionAsync();
            Assert.True(wall.IsInImmediateMode);

            window.Alias = "Live";
            // In immediate mode each edit reaches the device without a Take, so the test polls
            // until the device reports it.
            await UntilAsync(() => _device.Get("Window1.Alias") == "Live");
            await wall.RunAsync("CutToBlack");
            // Cut to black sets the wall's output on the device to black and mutes the canvas
            // audio.
            await UntilAsync(() => _device.Get("Slot1.Out1.CutToBlack") == "On" && _device.Get("Canvas1.AudioMute") == "On");
            await wall.RunAsync("TestPatternGlobalToggle");
            // The global test pattern toggle sets the pattern on both device inputs checked here.
            await UntilAsync(() => _device.Get("Slot2.In1.TPG") == "TPG1" && _device.Get("Slot3.In2.TPG") == "TPG1");
            Assert.True(wall.IsTestPatternGlobalEnabled);

            // A window dropped on the wall is one of the device's free windows, now on this wall.
            wall.GetNewWindowforInput(wall.Inputs[1], 100000, 100000);
            // Dropping a window adds a second device window to this canvas's list.
            await UntilAsync(() => _device.Get("Canvas1.WindowList") == "Window1, Window2");
        }

        [Fact]
        public async Task CutOneWallThenAllWallsToBlack()
        {
            var page = await StartOfflineAsync();
            var first = page.CurrentVideoWall;
            AddDisplayAndWindow(first);
            // Switching pages to the second wall, which then takes exactly one output.
            page.CurrentVideoWall = page.VideoWalls[1];
            var second = page.CurrentVideoWall;
            second.GetNewOutput(second.AvailableOutputs.Single(), 100000, 100000);

            // CutToBlack acts only on its own wall: the first wall's output stays Off.
            await second.RunAsync("CutToBlack");
            Assert.Equal(CutToBlack.On, second.WallLayout.OutputList.Single().CutToBlack);
            Assert.Equal(AudioMute.On, second.WallCanvas.AudioMute);
            Assert.Equal(CutToBlack.Off, first.WallLayout.OutputList.Single().CutToBlack);

            // The header is found among the shown views; its GoDashboard command opens the
            // dashboard page.
            var header = _program.Views.Shown.OfType<HeaderViewModel>().Single();
            await header.RunAsync("GoDashboard");
            var dashboard = (DashboardPageViewModel)header.CurrentPage;
            // CutAllToBlack sets every layout output to black and mutes every canvas in the
            // configuration.
            await dashboard.RunAsync("CutAllToBlack");
            var configuration = Mvx.Resolve<IConfigurationService>().Configuration;
            Assert.All(configuration.Layouts.SelectMany(l => l.OutputList), o => Assert.Equal(CutToBlack.On, o.CutToBlack));
            Assert.All(configuration.Canvases, c => Assert.Equal(AudioMute.On, c.AudioMute));
        }

        [Fact]
        public async Task EdgeBlendTwoOverlappingProjectors()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            // Two projectors from the equipment library, the second dropped to overlap the first's right fifth.
            var equipment = Mvx.Resolve<IEquipmentManagerService>();
            // Both outputs get the same default "Projector" equipment, typed as a projector.
            var projector = equipment.CreateDefaultEquipmentDisplay("Projector");
            projector.TypeOfDisplay = DisplayType.Projector;
            foreach (var output in wall.AvailableOutputs.Take(2).ToList())
            {
                wall.GetNewOutput(output, 100000, 100000);
                equipment.AssignEquipmentDisplay(projector, output);
            }
            var (left, right) = (wall.Displays[0], wall.Displays[1]);
            // The right projector starts at four fifths of the left one's width. With a width of
            // 1000000 it starts at 800000, so the two overlap by 200000.
            right.SetLeft(left.Left + left.Width * 4 / 5);

            // Turning projector alignment on enables edge blend mode and immediate mode, and lists
            // the single overlapping pair.
            await wall.RunAsync("ToggleProjectorAlignment");
            Assert.True(wall.IsEdgeBlendModeEnabled);
            Assert.True(wall.IsInImmediateMode);
            var pair = wall.OverlapAreas.Single();
            await pair.RunAsync("AddEdgeBlend");
            var (o1, o2) = ((VideoOutputConnector)left.Item, (VideoOutputConnector)right.Item);
            Assert.True(pair.IsEdgeBlendEnabled);
            Assert.True(o1.RightOverlap > 0);
            // Adding the blend gives the left output a positive right overlap equal to the right
            // output's left overlap.
            Assert.Equal(o1.RightOverlap, o2.LeftOverlap);

            // Both displays are selected so that the blend property edits reach the outputs; the
            // test reads them on o2.
            Select(left, right);
            wall.EdgeBlendPropertiesViewModel.SCurve = 2.0;
            wall.EdgeBlendPropertiesViewModel.GammaRed = 1.5;
            Assert.Equal((2.0, 1.5), (o2.SCurve, o2.GammaRed));
            await wall.EdgeBlendPropertiesViewModel.RunAsync("ResetEdgeBlend");
            // ResetEdgeBlend returns the S curve and red gamma to 1.0 and clears o2's left
            // overlap.
            Assert.Equal((1.0, 1.0, 0), (o2.SCurve, o2.GammaRed, o2.LeftOverlap));

            await pair.RunAsync("AddEdgeBlend");
            await pair.RunAsync("RemoveEdgeBlend");
            Assert.False(pair.IsEdgeBlendEnabled);
            // Removing the blend sets both overlaps back to 0.
            Assert.Equal((0, 0), (o1.RightOverlap, o2.LeftOverlap));

            await wall.RunAsync("ToggleProjectorAlignment");
            Assert.False(wall.IsEdgeBlendModeEnabled);
            // Turning alignment off clears the overlap list.
            Assert.Empty(wall.OverlapAreas);
        }

        [Fact]
        public async Task RouteTheWallsAudioFromASourceOrAWindow()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var audio = wall.CanvasAudioPropertiesViewModel;
            var canvas = wall.WallCanvas;
            Assert.True(audio.SupportsAudio);
            var (_, item) = AddDisplayAndWindow(wall);
            var window = (Window)item.Item;

            var input = wall.Inputs[1];
            // Choosing the from-source entry for Inputs[1] sets the canvas to FromSource with that
            // input; the cast makes the tuple types match.
            audio.SelectedItem = audio.AudioInputViewModels.OfType<FromSourceAudioInputViewModel>().Single(a => a.Channel == input);
            Assert.Equal((CanvasAudioMode.FromSource, (InputConnector)input), (canvas.AudioMode, canvas.AudioSource));

            audio.SelectedItem = audio.AudioInputViewModels.OfType<FollowWindowAudioInputViewModel>().Single(a => a.Window == window);
            // Following the window stores its Number on the canvas and marks the window as
            // followed.
            Assert.Equal((CanvasAudioMode.FollowWindow, window.Number), (canvas.AudioMode, canvas.AudioFollowWindow));
            Assert.True(window.IsAudioFollowed);

            audio.SelectedItem = audio.AudioInputViewModels.OfType<NoneAudioInputViewModel>().Single();
            // Choosing none clears the source to NoInputConnector and stops following the window.
            Assert.Same(InputConnector.NoInputConnector, canvas.AudioSource);
            Assert.False(window.IsAudioFollowed);

            // The window's own command picks it again, and the list follows.
            await item.RunAsync("SelectWindowToFollow");
            Assert.Equal(window.Number, canvas.AudioFollowWindow);
            Assert.Same(window, ((FollowWindowAudioInputViewModel)audio.SelectedItem).Window);
        }

        [Fact]
        public async Task EquipmentLibraryCreatesEditsAssignsAndDeletesDisplaysAndSources()
        {
            var wall = (await StartOfflineAsync()).CurrentVideoWall;
            var equipment = Mvx.Resolve<IEquipmentManagerService>();
            // A GUID in the name makes the name-based Single and StartsWith queries match only
            // entries this test creates.
            var name = "Projector " + Guid.NewGuid();
            await wall.RunAsync("AddDisplay");
            // Each command opens a view, and the last shown view is taken as the one just opened.
            var displays = (EquipmentDisplayListViewModel)_program.Views.Shown.Last();

            await displays.RunAsync("CreateEquipment");
            var details = (EquipmentDisplayDetailsViewModel)_program.Views.Shown.Last();
            details.Item.DeviceName = name;
            details.Item.TypeOfDisplay = DisplayType.Projector;
            await details.RunAsync("Save");
            var row = displays.DisplaysInventory.Single(r => r.Item.DeviceName == name);
            // A freshly constructed EquipmentManagerService also lists the saved name, so Save
            // reaches past the service instance in use.
            Assert.Contains(Mvx.IocConstruct<EquipmentManagerService>().DisplaysInventory, d => d.DeviceName == name);

            // A second display under a name already in use is not kept.
            await displays.RunAsync("CreateEquipment");
            details = (EquipmentDisplayDetailsViewModel)_program.Views.Shown.Last();
            details.Item.DeviceName = name;
            await details.RunAsync("Save");
            // The duplicate save leaves exactly one display with the name.
            Assert.Single(equipment.DisplaysInventory, d => d.DeviceName == name);

            await row.RunAsync("AssignDevice");
            var assign = (AddDisplayViewModel)_program.Views.Shown.Last();
            // The fourth output of the wall is picked as the slot that receives the display.
            var output = wall.Outputs[3];
            assign.SelectedSlot = output;
            await assign.RunAsync("AddEquipment");
            Assert.Equal((name, DisplayType.Projector), (output.Equipment, output.DisplayType));

            // An edit closed without saving leaves the listed display as it was.
            await row.RunAsync("EditDevice");
            details = (EquipmentDisplayDetailsViewModel)_program.Views.Shown.Last();
            details.Item.DeviceName = name + " C";
            await details.RunAsync("Close");
            Assert.Single(equipment.DisplaysInventory, d => d.DeviceName == name);

            await row.RunAsync("EditDevice");
            details = (EquipmentDisplayDetailsViewModel)_program.Views.Shown.Last();
            details.Item.DeviceName = name + " B";
            // Saving the rename carries the new name onto the output that uses the display.
            await details.RunAsync("Save");
            Assert.Equal(name + " B", output.Equipment);
            // StartsWith matches the renamed row, whose name now ends in " B".
            row = displays.DisplaysInventory.Single(r => r.Item.DeviceName.StartsWith(name));

            // Confirm answers true, so the delete goes ahead. That answer still holds for the
            // source delete below.
            _program.Dialogs.Confirm = message => true;
            await row.RunAsync("DeleteDevice");
            Assert.DoesNotContain(equipment.DisplaysInventory, d => d.DeviceName.StartsWith(name));
            // Deleting the display sets the output's Equipment to "Off".
            Assert.Equal("Off", output.Equipment);

            await wall.RunAsync("AddSource");
            var sources = (EquipmentSourcesListViewModel)_program.Views.Shown.Last();
            await sources.RunAsync("CreateEquipment");
            var source = (EquipmentSourceDetailsViewModel)_program.Views.Shown.Last();
            source.Item.DeviceName = name;
            await source.RunAsync("Save");
            var sourceRow = sources.SourcesInventory.Single(r => r.Item.DeviceName == name);
            await sourceRow.RunAsync("AssignDevice");
            var assignSource = (AddSourceViewModel)_program.Views.Shown.Last();
            assignSource.SelectedSlot = wall.Inputs[1];
            await assignSource.RunAsync("AddEquipment");
            // Assigning the source sets Inputs[1]'s Equipment to its name.
            Assert.Equal(name, wall.Inputs[1].Equipment);

            // Edited (on a copy) under a new name, then under the same name: the edit replaces the definition.
            await sourceRow.RunAsync("EditDevice");
            source = (EquipmentSourceDetailsViewModel)_program.Views.Shown.Last();
            source.Item.DeviceName = name + " B";
            await source.RunAsync("Save");
            sourceRow = sources.SourcesInventory.Single(r => r.Item.DeviceName.StartsWith(name));
            // Renaming a source carries the new name onto the input that uses it.
            Assert.Equal(name + " B", wall.Inputs[1].Equipment);
            await sourceRow.RunAsync("EditDevice");
            source = (EquipmentSourceDetailsViewModel)_program.Views.Shown.Last();
            source.Item.PreviewVideoType = PreviewVideoType.Sports;
            await source.RunAsync("Save");
            // A second save under the same name replaces the stored definition, so the new preview
            // type is read back from the inventory.
            Assert.Equal(PreviewVideoType.Sports, equipment.SourcesInventory.Single(d => d.DeviceName.StartsWith(name)).PreviewVideoType);
            await sources.SourcesInventory.Single(r => r.Item.DeviceName.StartsWith(name)).RunAsync("DeleteDevice");
            Assert.DoesNotContain(equipment.SourcesInventory, d => d.DeviceName.StartsWith(name));

            // A source stored without its pixel sizes takes them from its resolution.
            var stored = ObjectCreator.Create<EquipmentSource>();
            // The XML gives Height and Width but no pixel sizes; its 1920x1080p60 resolution
            // supplies 1920 by 1080.
            stored.Deserialise(XElement.Parse("<EquipmentSource><DeviceName>Camera</DeviceName><InventoryType>Custom</InventoryType><Height>300</Height><Width>500</Width>"
                + "<Resolution>1920x1080p60</Resolution><PreviewVideoType>Sports</PreviewVideoType></EquipmentSource>"));
            Assert.Equal((1920, 1080), (stored.PhysicalPixelWidth, stored.PhysicalPixelHeight));
        }

        /// <summary>
        /// Polls the condition up to 100 times at 50 ms each, about five seconds. It then asserts
        /// once more, so a condition that becomes true after the last delay still passes and one
        /// that never does fails the test.
        /// </summary>
        private static async Task UntilAsync(Func<bool> done)
        {
            for (var i = 0; i < 100 && !done(); i++)
                await Task.Delay(50);
            Assert.True(done());
        }
    }
}

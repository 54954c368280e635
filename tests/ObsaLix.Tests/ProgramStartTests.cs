/*
 * Tests the program's start and the header's page navigation through a ProgramHarness that records
 * every view model shown. One test starts with no argument and checks the shell's four views in
 * order. The others first save a configuration named Lobby to a temporary file with the
 * configuration service, then start a second harness on that file. They check that the
 * configuration is loaded, which landing page is shown and how the header switches pages. The
 * temporary file is deleted after each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.ViewModels;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The program's start, with and without a configuration file, and the header's navigation.</summary>
    public class ProgramStartTests : IDisposable
    {
        /// <summary>
        /// A fresh random name per test instance, so tests running side by side never share a file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cmc");

        public void Dispose()
        {
            File.Delete(_file);
        }

        /// <summary>A C3-540 configuration named Lobby saved to the file, then the program started on it.</summary>
        private async Task<ProgramHarness> StartOnSavedConfigurationAsync()
        {
            // The instance is dropped; only its construction comes before the first Mvx.Resolve of
            // the configuration service.
            new ProgramHarness();
            var configuration = (CORIOmaster)new C3540ProductServiceVariant().CreateConfiguration();
            configuration.Name = "Lobby";
            await Mvx.Resolve<IConfigurationService>().LoadAsync(configuration);
            await Mvx.Resolve<IConfigurationService>().SaveAsync(_file);

            var program = new ProgramHarness();
            // The wait is set up before Start, so a landing page shown while Start runs is not
            // missed.
            var landing = program.Views.WaitForAsync<IMvxPageViewModel>();
            program.Start(_file);
            await landing;
            return program;
        }

        [Fact]
        public void WithoutArgumentShowsTheShellAndHome()
        {
            var program = new ProgramHarness();

            program.Start();

            Assert.Collection(program.Views.Shown,
                vm => Assert.IsType<MainViewModel>(vm),
                vm => Assert.IsType<HeaderViewModel>(vm),
                vm => Assert.IsType<StatusBarViewModel>(vm),
                vm => Assert.IsType<HomePageViewModel>(vm));
            // The header tracks the same page instance as the view recorder, not a copy of it.
            Assert.Same(program.Views.CurrentPage, ((HeaderViewModel)program.Views.Shown[1]).CurrentPage);
        }

        [Fact]
        public async Task WithSavedConfigurationLoadsItAndShowsTheLandingPage()
        {
            var program = await StartOnSavedConfigurationAsync();

            Assert.Equal("Lobby", Mvx.Resolve<IConfigurationService>().Configuration.Name);
            // The saved C3-540 configuration lands on the wall editor, in place of Home on a plain
            // start.
            Assert.Equal(new[] { typeof(MainViewModel), typeof(HeaderViewModel), typeof(StatusBarViewModel), typeof(WallEditorPageViewModel) },
                program.Views.Shown.Select(vm => vm.GetType()));
            // A header showing a loaded configuration is not blank.
            Assert.False(program.Views.Shown.OfType<HeaderViewModel>().Single().IsBlank);
        }

        [Fact]
        public async Task HeaderNavigationShowsItsPages()
        {
            var program = await StartOnSavedConfigurationAsync();
            var header = program.Views.Shown.OfType<HeaderViewModel>().Single();

            // Each command name is run through the header and must leave the matching page type as
            // its current page.
            await header.RunAsync("GoHome");
            Assert.IsType<HomePageViewModel>(header.CurrentPage);
            await header.RunAsync("GoDashboard");
            Assert.IsType<DashboardPageViewModel>(header.CurrentPage);
            await header.RunAsync("GoSettings");
            Assert.IsType<SettingsPageViewModel>(header.CurrentPage);
            await header.RunAsync("GoWallEditor");
            var wallEditor = Assert.IsType<WallEditorPageViewModel>(header.CurrentPage);

            // The page already shown is only refreshed.
            var shown = program.Views.Shown.Count;
            await header.RunAsync("GoWallEditor");
            // Running GoWallEditor again adds nothing to Shown, and the current page stays the
            // instance shown before.
            Assert.Equal(shown, program.Views.Shown.Count);
            Assert.Same(wallEditor, program.Views.CurrentPage);
        }
    }
}

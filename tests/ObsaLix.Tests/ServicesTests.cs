/*
 * Checks that a saved configuration file edited afterwards fails its checksum on load and leaves
 * the current configuration in place. It also checks which landing page three product variants
 * give for a user role. Each test gets its own harness from the constructor and its own temporary
 * file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.ViewModels;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>The configuration file's checksum and the product variants' landing pages (one case a branch).</summary>
    public class ServicesTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cmc");

        public ServicesTests()
        {
            // xUnit builds a new class instance for each test, so every test starts on a fresh
            // harness.
            new ProgramHarness();
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        /// <summary>
        /// C3-540 variant whose created configuration is cast to the CORIOmaster type the
        /// configuration service loads.
        /// </summary>
        private static CORIOmaster NewC3540() => (CORIOmaster)new C3540ProductServiceVariant().CreateConfiguration();

        [Fact]
        public async Task FileWithBadChecksumIsRefused()
        {
            var service = Mvx.Resolve<IConfigurationService>();
            var configuration = NewC3540();
            configuration.Name = "Lobby";
            await service.LoadAsync(configuration);
            await service.SaveAsync(_file);
            // Changing the name in the saved text keeps the file readable but no longer matching
            // its stored checksum.
            File.WriteAllText(_file, File.ReadAllText(_file).Replace("Lobby", "Other"));
            var current = service.Configuration;

            await Assert.ThrowsAsync<InvalidOperationException>(() => service.LoadAsync(_file));
            // After the refusal, the service still holds the object loaded before, so a failed
            // load replaces nothing.
            Assert.Same(current, service.Configuration);
        }

        [Theory]
        [InlineData(typeof(C3503ProductServiceVariant), UserRole.User, typeof(DashboardPageViewModel))]
        [InlineData(typeof(C3510ProductServiceVariant), UserRole.PowerUser, typeof(WallEditorPageViewModel))]
        [InlineData(typeof(MWPProductServiceVariant), UserRole.User, typeof(MWPDashboardPageViewModel))]
        public void LandingPageFollowsProductAndRole(Type variant, UserRole role, Type page)
        {
            // Each variant type is built through its parameterless constructor, so any new variant
            // added here needs one.
            var product = (ProductServiceVariantBase)Activator.CreateInstance(variant);

            Assert.Equal(page, product.GetLandingPageForUserRole(role));
        }
    }
}

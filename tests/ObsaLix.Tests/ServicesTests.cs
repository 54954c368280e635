using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Platform;
using ObsaLix.Core.Devices;
using ObsaLix.Core.Devices.Variants;
using ObsaLix.Core.Model;
using ObsaLix.Core.Services;
using ObsaLix.Core.Services.Products;
using ObsaLix.Core.ViewModels;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>Configuration files, product variants and the equipment inventory.</summary>
    public class ServicesTests : IDisposable
    {
        private readonly string _file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cmc");

        public ServicesTests()
        {
            new ProgramHarness();
        }

        public void Dispose()
        {
            File.Delete(_file);
        }

        private static CORIOmaster NewC3540() => (CORIOmaster)new C3540ProductServiceVariant().CreateConfiguration();

        [Fact]
        public async Task SavedConfigurationLoadsBackWithItsNameAndWindows()
        {
            var service = Mvx.Resolve<IConfigurationService>();
            var configuration = NewC3540();
            configuration.Name = "Lobby";
            configuration.Windows[0].HFlip = HFlip.On;
            await service.LoadAsync(configuration);
            await service.SaveAsync(_file);
            await service.LoadBlankAsync();

            await service.LoadAsync(_file);

            Assert.Equal("Lobby", service.Configuration.Name);
            Assert.Equal(configuration.Windows.Select(w => w.FullName), service.Configuration.Windows.Select(w => w.FullName));
            Assert.Equal(HFlip.On, service.Configuration.Windows[0].HFlip);
        }

        [Fact]
        public async Task FileWithBadChecksumIsRefused()
        {
            var service = Mvx.Resolve<IConfigurationService>();
            var configuration = NewC3540();
            configuration.Name = "Lobby";
            await service.LoadAsync(configuration);
            await service.SaveAsync(_file);
            File.WriteAllText(_file, File.ReadAllText(_file).Replace("Lobby", "Other"));
            var current = service.Configuration;

            await Assert.ThrowsAsync<InvalidOperationException>(() => service.LoadAsync(_file));
            Assert.Same(current, service.Configuration);
        }

        [Fact]
        public void NewC3540ConfigurationHasTheVariantsEmptySlots()
        {
            var configuration = NewC3540();

            Assert.Equal(Enumerable.Range(1, new C3540ProductVariant().NumberOfSlots), configuration.Slots.Select(s => s.Number));
            Assert.All(configuration.Slots, s => Assert.IsType<NoCard>(s.Card));
            // The standard resolutions come from the embedded list, the 4K one the default 4K source needs among them.
            Assert.Contains(configuration.Resources.Resolutions, r => r.Name == "3840x2160p60" && r.HTotal == 4400 && r.VTotal == 2250);
        }

        [Theory]
        [InlineData(typeof(C3503ProductServiceVariant), UserRole.User, typeof(DashboardPageViewModel))]
        [InlineData(typeof(C3510ProductServiceVariant), UserRole.PowerUser, typeof(WallEditorPageViewModel))]
        [InlineData(typeof(C3540ProductServiceVariant), UserRole.Administrator, typeof(WallEditorPageViewModel))]
        [InlineData(typeof(MWPProductServiceVariant), UserRole.User, typeof(MWPDashboardPageViewModel))]
        [InlineData(typeof(MWPProductServiceVariant), UserRole.Administrator, typeof(MWPDashboardPageViewModel))]
        public void LandingPageFollowsProductAndRole(Type variant, UserRole role, Type page)
        {
            var product = (ProductServiceVariantBase)Activator.CreateInstance(variant);

            Assert.Equal(page, product.GetLandingPageForUserRole(role));
        }

        [Fact]
        public void AddedDisplayIsInTheInventoryAfterReloading()
        {
            var equipment = Mvx.IocConstruct<EquipmentManagerService>();
            var display = equipment.CreateDefaultEquipmentDisplay("Test " + Guid.NewGuid());
            display.BezelLeft = 2000;
            Assert.True(equipment.AddDisplay(display));

            var reloaded = Mvx.IocConstruct<EquipmentManagerService>().DisplaysInventory.Single(d => d.DeviceName == display.DeviceName);

            Assert.Equal(2000, reloaded.BezelLeft);
            equipment.RemoveDisplay(display);
        }
    }
}

using System;
using System.Globalization;
using System.Linq;
using System.Text;
using ObsaLix.Core.Devices.CustomTypeConverters;
using ObsaLix.Core.Extensions;
using ObsaLix.Core.Model;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>
    /// Small rules of the core that the user jobs rest on: the configuration-file checksum, the
    /// split of device reply lines, the border colour and the cards each chassis accepts.
    /// </summary>
    public class CoreRulesTests
    {
        // CRC-16/MODBUS (reflected polynomial 0xA001, start 0xFFFF) of "123456789" is 0x4B37.
        private const ushort Crc16Of123456789 = 0x4B37;

        [Fact]
        public void Crc16OfKnownInput()
        {
            var bytes = Encoding.ASCII.GetBytes("123456789");
            Assert.Equal(Crc16Of123456789, CRC16Hash.ComputeChecksum(bytes, 0, bytes.Length));
        }

        [Fact]
        public void Crc16StreamChecksumsWhatIsWrittenAcrossWrites()
        {
            var bytes = Encoding.ASCII.GetBytes("123456789");
            var stream = new CRC16Stream();
            stream.Write(bytes, 0, 5);
            stream.Write(bytes, 5, 4);
            Assert.Equal(Crc16Of123456789, stream.Checksum);
        }

        [Fact]
        public void SplitCsvKeepsCommasInsideQuotedFields()
        {
            var fields = "8,\"clip, part 2.mp4\",1024,\"say \\\"hi\\\", then go\"".SplitCSV();
            Assert.Equal(new[] { "8", "\"clip, part 2.mp4\"", "1024", "\"say \\\"hi\\\", then go\"" }, fields);
        }

        [Fact]
        public void PercentOfARegionIsWrittenAndReadWithAPointUnderADecimalCommaCulture()
        {
            var previous = CultureInfo.CurrentCulture;
            var comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
            comma.NumberFormat.NumberDecimalSeparator = ",";
            CultureInfo.CurrentCulture = comma;
            try
            {
                var converter = new PercentTypeConverter();
                Assert.Equal("25.5%", converter.ConvertFrom(0.255));
                Assert.Equal(0.255, (double)converter.ConvertTo("25.5%"), 6);
            }
            finally
            {
                CultureInfo.CurrentCulture = previous;
            }
        }

        [Fact]
        public void PortableColorParsesTheDeviceRgbIntegerAndBlends()
        {
            var red = PortableColor.Parse("16711680");
            var blue = PortableColor.Parse("255");
            Assert.Equal(0xFF0000, red.RGB);

            // The easing key frame's blend at progress 0.25: three quarters red, one quarter blue.
            var blend = (red * (1.0 - 0.25)) + (blue * 0.25);
            Assert.Equal((191 << 16) | 64, blend.RGB);
            Assert.Equal(blend, PortableColor.Parse(blend.ToString()));
        }

        [Fact]
        public void EachChassisOffersOnlyTheCardsMarkedForIt()
        {
            // The configuration editor lists every card type except NullCard and virtual cards,
            // then each chassis keeps the ones carrying its marker.
            var offered = typeof(Card).Assembly.GetTypes()
                .Where(t => typeof(Card).IsAssignableFrom(t) && !t.IsAbstract && t != typeof(NullCard) && !typeof(IVirtualCard).IsAssignableFrom(t))
                .ToList();
            Type[] Accepted<TMarker>() => offered.Where(t => typeof(TMarker).IsAssignableFrom(t)).ToArray();

            Assert.Contains(typeof(NoCard), Accepted<IC3503SupportCard>());
            Assert.Contains(typeof(Audio2Input4OutputCard), Accepted<IC3510SupportCard>());
            Assert.DoesNotContain(typeof(Audio2Input4OutputCard), Accepted<IC3540SupportCard>());
            Assert.Contains(typeof(HDMI2K4OutputCard), Accepted<IC3540SupportCard>());
            Assert.DoesNotContain(typeof(HDMI2K4OutputCard), Accepted<IMWPSupportCard>());
            Assert.Contains(typeof(SDI3G4InputCard), Accepted<IMWPSupportCard>());
            Assert.DoesNotContain(typeof(SDI3G4InputCard), Accepted<IC3503SupportCard>());
            Assert.DoesNotContain(typeof(SPDIF1OutputCard), offered);
        }
    }
}

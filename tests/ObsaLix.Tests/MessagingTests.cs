/*
 * Checks how single reply lines are parsed. ErrorGeneral.Parse splits an error line into a numeric
 * code and its text, and two string extensions split a line at its equals sign into a name and a
 * value.
 */
using ObsaLix.Core.Messaging.Errors;
using ObsaLix.Core.Messaging.Messages;
using Xunit;

namespace ObsaLix.Tests
{
    /// <summary>How the client reads the device's reply lines.</summary>
    public class MessagingTests
    {
        [Fact]
        public void ErrorLineGivesCodeAndText_OtherLineGivesCodeZero()
        {
            var error = ErrorGeneral.Parse("!Error -132 : Invalid username or password");
            Assert.Equal(-132, error.Code);
            Assert.Equal("Invalid username or password", error.Description);

            // A line with no number after the marker still parses, without throwing, and its Code
            // is left at 0.
            Assert.Equal(0, ErrorGeneral.Parse("!Error oops").Code);
        }

        [Fact]
        public void PropertyLineGivesNameAfterLastDot_ListLineGivesMenu()
        {
            Assert.True("System.Comms.Ethernet.IP_Address = 10.0.0.5".TryExtractPropertyValue(out var name, out var value));
            Assert.Equal("IP_Address", name);
            Assert.Equal("10.0.0.5", value);
            // A top-level name such as CurrentUser is rejected, while the dotted path above yields
            // only its last segment as the name.
            Assert.False("CurrentUser = x".TryExtractPropertyValue(out _, out _));

            Assert.True("Windows.Window3 = <...>".TryExtractMenuValue(out var menu, out var item));
            Assert.Equal("Windows.Window3", menu);
            Assert.Equal("<...>", item);
            // A list line that ends at the equals sign, with no item after it, is rejected.
            Assert.False("Windows.Window3 =".TryExtractMenuValue(out _, out _));
        }
    }
}

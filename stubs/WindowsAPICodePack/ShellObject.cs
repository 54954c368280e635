// Stand-in for Microsoft.WindowsAPICodePack.Shell.ShellObject (Windows API Code Pack): a file whose shell
// properties are read from the file itself. Written from the calls in ObsaLix.WPF (FileStore).
using Microsoft.WindowsAPICodePack.Shell.PropertySystem;

namespace Microsoft.WindowsAPICodePack.Shell
{
    public class ShellObject
    {
        private ShellObject(string path)
        {
            Properties = new ShellProperties(path);
        }

        public ShellProperties Properties { get; }

        public static ShellObject FromParsingName(string parsingName)
        {
            return new ShellObject(parsingName);
        }
    }
}

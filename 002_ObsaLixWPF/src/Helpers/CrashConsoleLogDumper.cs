using MvvmCross.Platform;
using ObsaLix.Core.Services;
using System;
using System.IO;
using System.Threading.Tasks;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// On an unhandled or unobserved exception, writes the console log (the device messages
    /// IConsoleMessageService holds) to the file, once it is registered.
    /// </summary>
    public class CrashConsoleLogDumper : CrashLogger
    {
        public CrashConsoleLogDumper(string documentsFolderName, string fileName) : base(documentsFolderName, fileName)
        {
        }

        protected override void Log(Exception exception)
        {
            if (!Mvx.TryResolve<IConsoleMessageService>(out var console))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            // Run off the crashing thread, whose synchronization context may be the UI thread.
            Task.Run(() => console.SaveConsoleLogAsync(FilePath)).Wait();
        }
    }
}

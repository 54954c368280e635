/*
 * Appends a timestamped record of each exception handed to it to a file under the user's Documents
 * folder. Both event handlers feed the virtual Log, so a subclass that overrides Log writes its
 * own output to the same FilePath.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// Appends each unhandled or unobserved exception, with the time, to a file in a folder under
    /// Documents.
    /// </summary>
    public class CrashLogger
    {
        public CrashLogger(string documentsFolderName, string fileName)
        {
            FilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), documentsFolderName, fileName);
        }

        protected string FilePath { get; private set; }

        public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // A thrown object that is not an Exception becomes null here, and the record then
            // holds only the time.
            Log(e.ExceptionObject as Exception);
        }

        public void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Log(e.Exception);
        }

        protected virtual void Log(Exception exception)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.AppendAllText(FilePath, DateTime.Now.ToString("o") + " " + exception + Environment.NewLine);
        }
    }
}

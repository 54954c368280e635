using MvvmCross.Platform.Platform;

namespace ObsaLix.WPF
{
    /// <summary>
    /// Sends MvvmCross trace output to the debug output.
    /// </summary>
    public class DebugTrace : IMvxTrace
    {
        public void Trace(MvxTraceLevel level, string tag, string message)
        {
            System.Diagnostics.Debug.WriteLine(tag + ":" + level + ":" + message);
        }
    }
}

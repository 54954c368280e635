// Stands in for MvvmCross 4.x tracing: Mvx.Trace/TaggedTrace/TaggedWarning/TaggedError, MvxTraceLevel and IMvxTrace.
using System;
using MvvmCross.Platform.Platform;

namespace MvvmCross.Platform.Platform
{
    public enum MvxTraceLevel
    {
        Diagnostic,
        Warning,
        Error
    }

    public interface IMvxTrace
    {
        void Trace(MvxTraceLevel level, string tag, string message);
    }
}

namespace MvvmCross.Platform
{
    public static partial class Mvx
    {
        public static void Trace(MvxTraceLevel level, string message, params object[] args) => Write(level, "mvx", message, args);

        public static void TaggedTrace(string tag, string message, params object[] args) => Write(MvxTraceLevel.Diagnostic, tag, message, args);

        public static void TaggedWarning(string tag, string message, params object[] args) => Write(MvxTraceLevel.Warning, tag, message, args);

        public static void TaggedError(string tag, string message, params object[] args) => Write(MvxTraceLevel.Error, tag, message, args);

        /// <summary>Goes to the registered IMvxTrace, else to the debug output.</summary>
        private static void Write(MvxTraceLevel level, string tag, string message, object[] args)
        {
            // Callers pass ready-made text that may contain braces, so it is formatted only when there are arguments.
            var text = args != null && args.Length > 0 ? string.Format(message, args) : message;
            if (TryResolve<IMvxTrace>(out var trace))
                trace.Trace(level, tag, text);
            else
                System.Diagnostics.Debug.WriteLine(tag + ": " + level + ": " + text);
        }
    }
}

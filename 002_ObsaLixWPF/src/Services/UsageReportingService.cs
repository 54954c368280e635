/*
 * Records usage events for one session in a per-session log file under the user's Documents
 * folder, and traces every event through Mvx.TaggedTrace. ShouldTrackUsage is read on each report
 * and decides whether anything is written; it is false when the settings are missing. The first
 * written event triggers a one-time header: a file name built from the session GUID, a hashed user
 * ID, system information from WMI and the registry, and a SessionStarted entry. Each line holds
 * the seconds since WhenStartedUtc, the current private memory, the feature ID and the message.
 * Errors while gathering information or writing are swallowed.
 */
using ObsaLix.Core.Services;
using MvvmCross.Platform;
using System;
using System.Diagnostics;
using System.IO;
using System.Management;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;

namespace ObsaLix.WPF.Services
{
    public class UsageReportingService : IUsageReportingService
    {
        /// <summary>
        /// This is static, so every instance stamps its entries with elapsed time from the same
        /// start.
        /// </summary>
        public static DateTime WhenStartedUtc { get; set; } = DateTime.UtcNow;

        /// <summary>
        /// Ensures the header is written only once per instance, even though every ReportUsage
        /// calls OneTimeWriteHeader.
        /// </summary>
        private bool _firstLog = true;

        /// <summary>
        /// Evaluates to false when the service or its settings are null. It is virtual so a
        /// subclass can force tracking on.
        /// </summary>
        public virtual bool ShouldTrackUsage => ApplicationService?.ApplicationSettings?.ShouldTrackUsage ?? false;

        public UsageReportingService(IApplicationService applicationService)
        {
            ApplicationService = applicationService;
            try
            {
                // If this fails, CurrentProcess stays null, and GetCurrentMemoryUsage then catches
                // the resulting exception and logs -1.
                this.CurrentProcess = Process.GetCurrentProcess();
            }
            catch { }

            this.SessionID = Guid.NewGuid();

            // If tracking is off at construction, the header is deferred until the first
            // ReportUsage made while tracking is on.
            if (this.ShouldTrackUsage)
            {
                OneTimeWriteHeader();
            }
        }

        void OneTimeWriteHeader()
        {
            if (_firstLog)
            {
                // The flag is cleared before the steps run because each step calls ReportUsage,
                // which calls back into this method. Without this, the header would recurse
                // without end.
                _firstLog = false;
                // The path must be set before any entry is written; otherwise AppendAllText fails
                // and the entry is silently lost. Generating the user ID next makes it the first
                // line in the file.
                GenerateLogFileName();
                GenerateUserID();
                RecordSystemInformation();
                SessionStarted();
            }
        }

        #region System Information
        void GenerateUserID()
        {
            try
            {
                // The SID text is hashed with MD5 into 16 bytes, exactly the size of a Guid, so
                // the same Windows account gets the same ID on every run.
                SecurityIdentifier sid = WindowsIdentity.GetCurrent().User;
                using (MD5 md5 = new MD5CryptoServiceProvider())
                { UserID = new Guid(md5.ComputeHash(Encoding.Unicode.GetBytes(sid.ToString()))).ToString(); }
            }
            catch { UserID = "notset"; }

            // Logged even when the ID fell back to "notset".
            ReportUsage("UserID", this.UserID);

        }

        void RecordSystemInformation()
        {
            ReportUsage("ApplicationName", "ObsaLix");
            ReportUsage("ApplicationVersion", this.ApplicationService.ApplicationVersion.ToString());
            ReportUsage("ProcessorName", GetProcessorName());
            ReportUsage("ProcessorCount", Environment.ProcessorCount.ToString());
            ReportUsage("TotalMemory", GetTotalMemory());
            ReportUsage("Is64BitOperatingSystem", Environment.Is64BitOperatingSystem ? "64" : "32");
            ReportUsage("Is64BitProcess", Environment.Is64BitProcess ? "64" : "32");
            ReportUsage("OSName", GetOSName());
            ReportUsage("OSVersion", GetOSVersion());
            ReportUsage("CompatibilityOSVersion", Environment.OSVersion.ToString());
            // Logs the raw Release value from the registry, or 0 when the key or value is missing.
            ReportUsage("DOTNET4Version", GetDotNetVersion().ToString());
            ReportUsage("CurrentCulture", System.Globalization.CultureInfo.CurrentCulture.Name);

        }

        string GetProcessorName()
        {
            String ProcessorName = "notset";
            try
            {
                ManagementObjectSearcher mgmtObjs = new ManagementObjectSearcher("SELECT * FROM Win32_Processor");
                // If several processors are returned, the name of the last one wins.
                foreach (ManagementObject mgntObj in mgmtObjs.Get())
                {
                    if (mgntObj["name"] != null)
                    {
                        ProcessorName = mgntObj["name"].ToString();
                    }
                }
            }
            catch { }

            return ProcessorName;
        }
        string GetOSName()
        {
            String ProcessorName = "notset";
            try
            {
                ManagementObjectSearcher mgmtObjs = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject mgntObj in mgmtObjs.Get())
                {
                    if (mgntObj["name"] != null)
                    {
                        ProcessorName = mgntObj["Caption"].ToString();
                    }
                }
            }
            catch { }

            return ProcessorName;
        }
        string GetOSVersion()
        {
            String ProcessorName = "notset";
            try
            {
                ManagementObjectSearcher mgmtObjs = new ManagementObjectSearcher("SELECT * FROM Win32_OperatingSystem");
                foreach (ManagementObject mgntObj in mgmtObjs.Get())
                {
                    if (mgntObj["name"] != null)
                    {
                        ProcessorName = mgntObj["Version"].ToString();
                    }
                }
            }
            catch { }

            return ProcessorName;
        }

        string GetTotalMemory()
        {
            Int64 total = 0;
            try
            {
                ManagementObjectSearcher mgmtObjs = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMemory");
                foreach (ManagementObject mgntObj in mgmtObjs.Get())
                {
                    if (mgntObj["name"] != null)
                    {
                        // Capacity is summed in bytes across memory modules; two 8 GiB modules
                        // give 17179869184. A parse failure stops the loop, but the partial total
                        // is still returned.
                        total += Int64.Parse(mgntObj["Capacity"].ToString());
                    }
                }
            }
            catch { }

            return total.ToString();
        }

        long GetCurrentMemoryUsage()
        {
            // -1 means the memory usage could not be read.
            Int64 memoryUsage = -1;
            try
            {
                memoryUsage = this.CurrentProcess.PrivateMemorySize64;
            }
            catch
            { }
            return memoryUsage;
        }

        int GetDotNetVersion()
        {
            int release = 0;
            try
            {
                using (Microsoft.Win32.RegistryKey ndpKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
                {
                    release = (int)ndpKey.GetValue("Release");
                }
            }
            catch { }
            return release;
        }

        #endregion

        Process CurrentProcess { get; set; }

        IApplicationService ApplicationService { get; set; }

        /// <summary>
        /// Runs on the finalizer thread when the object is collected. The SessionEnded entry is
        /// only written if tracking is on at that time.
        /// </summary>
        ~UsageReportingService()
        {
            this.SessionEnded();
        }

        public string UserID { get; set; }

        public Guid SessionID { get; set; }

        public string UsageFilePath { get; set; }


        void GenerateLogFileName()
        {
            string libDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ObsaLixV2");
            Directory.CreateDirectory(libDir);
            // One file per session, named "Usage {SessionID}.log".
            UsageFilePath = Path.Combine(libDir, $"Usage {this.SessionID}.log");
        }

        void WriteEntry(string entry)
        {
            string writeString = PrependWithTime(entry);

            try
            {
                // Write errors are swallowed, so a failed entry is simply lost.
                File.AppendAllText(this.UsageFilePath, writeString);
            }
            catch { }
        }

        public void SessionStarted()
        {
            ReportUsage("SessionStarted", this.SessionID.ToString());
        }

        public void SessionEnded()
        {
            ReportUsage("SessionEnded", this.SessionID.ToString());
        }

        public void ReportUsage(string featureID, string message = "")
        {
            // The trace runs for every event, before the tracking check.
            Mvx.TaggedTrace("UT", featureID + ": " + message);

            if (!ShouldTrackUsage) return;

            OneTimeWriteHeader();


            try
            {
                // Memory is right-aligned in 10 characters. For example, 52428800 bytes, "Connect"
                // and "ok" give "   52428800 Connect: ok" followed by a newline.
                WriteEntry(string.Format(" {0,10} {1}: {2}{3}", this.GetCurrentMemoryUsage(), featureID, message, Environment.NewLine));
            }
            catch { }
        }

        static string PrependWithTime(string input)
        {
            var stamp = DateTime.UtcNow - UsageReportingService.WhenStartedUtc;
            // Elapsed seconds use 6 characters and 2 decimals. For example, 12.345 seconds gives "
            // 12.35", followed by a space and the entry.
            return $"{stamp.TotalSeconds,6:0.00} {input}";
        }
    }
}

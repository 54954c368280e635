using System;
using System.IO;
using System.Runtime;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// Turns on startup profile optimization (background JIT from the last run's profile), with
    /// the profile kept in a folder under Documents.
    /// </summary>
    public class ConfigureProfileOptimization
    {
        public void Apply(string documentsFolderName)
        {
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), documentsFolderName);
            Directory.CreateDirectory(folder);
            ProfileOptimization.SetProfileRoot(folder);
            ProfileOptimization.StartProfile("Startup.Profile");
        }
    }
}

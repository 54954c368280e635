using System;

namespace ObsaLix.Core
{
    /// <summary>
    /// An entry of the recent files list (in ObsaLix.Core, where the services and the pages that add
    /// entries both see it). Entries for the same file are equal, so RecentFilesCollection
    /// replaces the older one; the parameterless constructor lets the settings store read the list back.
    /// </summary>
    public class RecentConfiguration
    {
        public RecentConfiguration()
        {
        }

        public RecentConfiguration(string modelName, string configurationName, string filePath, DateTime lastUsedDateTime)
        {
            ModelName = modelName;
            ConfigurationName = configurationName;
            FilePath = filePath;
            LastUsedDateTime = lastUsedDateTime;
        }

        public string ModelName { get; set; }

        public string ConfigurationName { get; set; }

        public string FilePath { get; set; }

        public DateTime LastUsedDateTime { get; set; }

        public override bool Equals(object obj)
        {
            return obj is RecentConfiguration other && other.FilePath == FilePath;
        }

        public override int GetHashCode()
        {
            return FilePath?.GetHashCode() ?? 0;
        }
    }
}

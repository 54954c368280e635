using ObsaLix.Core.Resources;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;

namespace ObsaLix.WPF.Helpers
{
    /// <summary>
    /// Resource sets loaded at run time (the launcher's strings), looked up before the core's
    /// LocalStrings.
    /// </summary>
    public class LocalStringsManager
    {
        private readonly List<ResourceManager> _loaded = new List<ResourceManager>();

        public void Load(string baseName, Assembly assembly)
        {
            _loaded.Insert(0, new ResourceManager(baseName, assembly));
        }

        public string GetString(string name)
        {
            return _loaded.Select(r => r.GetString(name, LocalStrings.Culture)).FirstOrDefault(s => s != null)
                ?? LocalStrings.ResourceManager.GetString(name, LocalStrings.Culture);
        }
    }

    /// <summary>
    /// The strings manager, and the launcher's strings, on the core's LocalStrings.
    /// </summary>
    public static class LocalStringsExtensions
    {
        private static readonly LocalStringsManager _manager = new LocalStringsManager();

        extension(LocalStrings)
        {
            public static LocalStringsManager Manager => _manager;

            public static string DocumentsApplicationFolderName => LocalStrings.Manager.GetString("DocumentsApplicationFolderName");

            public static string DirectoryApplication => LocalStrings.Manager.GetString("DirectoryApplication");
        }
    }
}

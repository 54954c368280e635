using System;

namespace ObsaLix.WPF
{
    /// <summary>
    /// Names the MainView region a view is presented in (for example "Middle").
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class RegionAttribute : Attribute
    {
        public RegionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }
}

/*
 * Where a configuration came from: Unknown (the default), File, Template or Device.
 */
namespace ObsaLix.Core.Model
{
    public enum ConfigurationSource
    {
        Unknown,
        File,
        Template,
        Device
    }
}

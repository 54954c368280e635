/*
 * Sets explicit values: EHQ_4 is 1, EHQ_6 is 2 and EHQ_8 is 3.
 */
namespace ObsaLix.Core.Model
{
    public enum WindowConfigurations
    {
        EHQ_4 = 0x1,
        EHQ_6 = 0x2,
        EHQ_8 = 0x3
    }
}

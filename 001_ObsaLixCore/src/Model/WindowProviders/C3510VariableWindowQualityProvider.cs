/*
 * Two scaler groups, 12 and 16; group 1 fits three UHQ windows at weight 4 or six EHQ at weight 2.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class C3510VariableWindowQualityProvider : WindowQualityProvider
    {
        protected override void CreateGroups(ConfigurationInfo configurationInfo)
        {
            configurationInfo.Groups.Add(new ScalerGroup() { Number = 1, Maximum = 12 });
            configurationInfo.Groups.Add(new ScalerGroup() { Number = 2, Maximum = 16 });
        }
    }
}

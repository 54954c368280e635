/*
 * Two scaler groups of 10; with the base provider's weights, group 1 fits ten HQ windows or two
 * UHQ windows.
 */
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model.WindowProviders
{
    public class C3503VariableWindowQualityProvider : WindowQualityProvider
    {
        protected override void CreateGroups(ConfigurationInfo configurationInfo)
        {
            configurationInfo.Groups.Add(new ScalerGroup() {Number = 1, Maximum = 10});
            configurationInfo.Groups.Add(new ScalerGroup() {Number = 2, Maximum = 10});
        }
    }
}

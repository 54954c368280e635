/*
 * Fills a ConfigurationInfo with two scaler groups: group 1 with Maximum 20 and group 2 with
 * Maximum 16.
 */
namespace ObsaLix.Core.Model.WindowProviders
{
    public class C340VariableWindowQualityProvider : WindowQualityProvider
    {
        protected override void CreateGroups(ConfigurationInfo configurationInfo)
        {
            configurationInfo.Groups.Add(new ScalerGroup() { Number = 1, Maximum = 20 });
            configurationInfo.Groups.Add(new ScalerGroup() { Number = 2, Maximum = 16 });
        }
    }
}

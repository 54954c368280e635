/*
 * Two scaler groups: 16 for the qualities in group 1 and 0 for Preview, so Preview windows never
 * have room.
 */
namespace ObsaLix.Core.Model.WindowProviders
{
    public class MWPVariableWindowQualityProvider : WindowQualityProvider
    {
        protected override void CreateGroups(ConfigurationInfo configurationInfo)
        {
            configurationInfo.Groups.Add(new ScalerGroup() {Number = 1, Maximum = 16});
            configurationInfo.Groups.Add(new ScalerGroup() {Number = 2, Maximum = 0});
        }
    }
}

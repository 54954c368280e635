/*
 * Describes the C3-540 model. It has 16 inputs, 20 outputs, 18 slots and 36 windows, the highest
 * limits of the C3 variants shown. Like C3-510, it turns on only the following-window hint and the
 * audio bar among the audio sub-features. It has no front panel or standby flags. It uses its own
 * window quality provider and grants the same nine access tokens as the other C3 variants.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Variants
{
    /// <summary>
    /// The factory selects this class for any model ID that starts with "C3-540".
    /// </summary>
    [ProductVariant(ModelID)]
    public class C3540ProductVariant : BaseProductVariant
    {
        public const string ModelID = "C3-540";

        public C3540ProductVariant()
        {
            RootName = "CORIOmaster";
            Name = "CORIOmaster";
            Model = ModelID;
            MaxInputs = 16;
            // This is the only shown variant whose outputs outnumber its inputs.
            MaxOutputs = 20;
            NumberOfSlots = 18;
            MaxWindows = 36;
            SupportsAudioFollowingWindowHint = true;
            SupportsAudioBar = true;
            SupportsAudio = true;
            // Window quality for this model comes from its own variable provider, built through
            // ObjectCreator.
            WindowQualityProvider = ObjectCreator.Create<C3540VariableWindowQualityProvider>();

            AllowedAccessTokens.Add(new WallEditorAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.PowerUser
            });

            // The dashboard token is the one token open to the plain User role.
            AllowedAccessTokens.Add(new DashboardAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.User
            });
            // Settings requires the Administrator role; the tokens below it need PowerUser.
            AllowedAccessTokens.Add(new SettingsAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.Administrator
            });

            // Send config, console, recent config and connect use the Visibilty operation, while
            // the remaining tokens use Enabled.
            AllowedAccessTokens.Add(new SendConfigAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Visibilty,
                MinRequiredUserRole = UserRole.PowerUser
            });

            AllowedAccessTokens.Add(new ConsoleAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Visibilty,
                MinRequiredUserRole = UserRole.PowerUser
            });


            AllowedAccessTokens.Add(new LoadOfflineConfigAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.PowerUser
            });

            AllowedAccessTokens.Add(new CreateOfflineConfigAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.PowerUser
            });

            AllowedAccessTokens.Add(new RecentConfigAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Visibilty,
                MinRequiredUserRole = UserRole.PowerUser
            });
            AllowedAccessTokens.Add(new ConnectAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Visibilty,
                MinRequiredUserRole = UserRole.PowerUser
            });
        }
    }
}

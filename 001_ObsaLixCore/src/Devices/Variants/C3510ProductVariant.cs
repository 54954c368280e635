/*
 * Describes the C3-510 model. It has 12 inputs, 12 outputs, 6 slots and 28 windows. Of the audio
 * sub-features, only the following-window hint and the audio bar are on. It leaves the audio tab,
 * the output hint name, the front panel flags and standby at false. It uses its own window quality
 * provider and the same nine access tokens, roles and operations as the other C3 variants.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Variants
{
    /// <summary>
    /// The factory selects this class for any model ID that starts with "C3-510".
    /// </summary>
    [ProductVariant(ModelID)]
    public class C3510ProductVariant : BaseProductVariant
    {
        public const string ModelID = "C3-510";

        public C3510ProductVariant()
        {
            RootName = "CORIOmaster";
            Name = "CORIOmaster mini";
            Model = ModelID;
            MaxInputs = 12;
            MaxOutputs = 12;
            NumberOfSlots = 6;
            // These two sub-flags are set before SupportsAudio, but they read true because the
            // base getter checks SupportsAudio only when they are read.
            SupportsAudioFollowingWindowHint = true;
            SupportsAudioBar = true;
            SupportsAudio = true;
            MaxWindows = 28;

            // Window quality for this model comes from its own variable provider, built through
            // ObjectCreator.
            WindowQualityProvider = ObjectCreator.Create<C3510VariableWindowQualityProvider>();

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

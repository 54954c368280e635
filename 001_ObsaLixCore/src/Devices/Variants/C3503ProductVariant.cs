/*
 * Describes the C3-503 model. It has 6 inputs, 6 outputs, 4 slots and 20 windows, and keeps the
 * base defaults of 16 preview windows and 14 windows on the canvas. Every audio, front panel and
 * standby flag is turned on. It uses its own variable window quality provider and grants nine
 * access tokens. Settings needs the Administrator role, the dashboard needs only User, and the
 * rest need PowerUser. Send config, console, recent config and connect use the Visibilty
 * operation, while the others use Enabled.
 */
using ObsaLix.Core.Model;
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Model.WindowProviders;
using ObsaLix.Core.Providers;

namespace ObsaLix.Core.Devices.Variants
{
    /// <summary>
    /// The factory selects this class for any model ID that starts with "C3-503".
    /// </summary>
    [ProductVariant(ModelID)]
    public class C3503ProductVariant : BaseProductVariant
    {
        public const string ModelID = "C3-503";

        public C3503ProductVariant()
        {
            RootName = "CORIOmaster";
            Name = "CORIOmaster micro";
            Model = ModelID;
            MaxInputs = 6;
            MaxOutputs = 6;
            NumberOfSlots = 4;
            MaxWindows = 20;
            SupportsAudio = true;
            SupportsAudioTab = true;
            SupportsAudioWindowOutputHintName = true;
            SupportsAudioFollowingWindowHint = true;
            // SupportsAudio is set first here, and the audio sub-flags above read true once it is
            // set, whatever the order.
            SupportsAudioBar = true;
            HasFrontPanel = true;
            SupportsFrontPanelButtonMapping = true;
            SupportsFrontPanelBrightness = true;
            SupportsStandby = true;

            // The quality provider is built through ObjectCreator, not with new.
            WindowQualityProvider = ObjectCreator.Create<C3503VariableWindowQualityProvider>();


            // This model grants the same nine tokens, with the same roles and operations, as
            // C3510ProductVariant and C3540ProductVariant.
            AllowedAccessTokens.Add(new WallEditorAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.PowerUser
            });

            AllowedAccessTokens.Add(new DashboardAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.User
            });

            // Settings is the only token that requires the Administrator role.
            AllowedAccessTokens.Add(new SettingsAccessToken()
            {
                SecurityAccessOperation = SecurityAccessOperation.Enabled,
                MinRequiredUserRole = UserRole.Administrator
            });

           

            // From here on, send config, console, recent config and connect use the Visibilty
            // operation instead of Enabled.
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

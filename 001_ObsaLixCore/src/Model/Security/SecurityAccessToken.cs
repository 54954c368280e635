/*
 * Access tokens for guarded areas, each pairing a security operation with the minimum user role it
 * needs. Every concrete token overrides AccessTokenID to return its own class name as a fixed
 * string.
 */
namespace ObsaLix.Core.Model.Security
{
    public abstract class BaseSecurityAccessToken
    {
        public SecurityAccessOperation SecurityAccessOperation { get; set; }
        public UserRole MinRequiredUserRole { get; set; }
        /// <summary>
        /// Getter-only auto-property with no initialiser, so a subclass that does not override it
        /// reports null.
        /// </summary>
        public virtual string AccessTokenID { get; }
    }

    public class ConsoleAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "ConsoleAccessToken";
    }

    public class CreateOfflineConfigAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "CreateOfflineConfigAccessToken";
    }

    public class RecentConfigAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "RecentConfigAccessToken";
    }

    public class LoadOfflineConfigAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "LoadOfflineConfigAccessToken";
    }

    public class ConnectAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "ConnectAccessToken";
    }

    public class SendConfigAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "SendConfigAccessToken";
    }

    public class SettingsAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "SettingsAccessToken";
    }

    public class DashboardAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "DashboardAccessToken";
    }

    public class WallEditorAccessToken : BaseSecurityAccessToken
    {
        public override string AccessTokenID => "WallEditorAccessToken";
    }
}

/*
 * Handles SECURITY events about updating the user certificate. Each handler fixes the
 * UserCertUpdateOperation that matches the event, parses the status from the first field and
 * publishes a UserCertUpdateStatusMessage. Only the completion event also carries a result.
 */
using System.Collections.Generic;

namespace ObsaLix.Core.Devices.Events
{
    /// <summary>
    /// <para>This class provides methods to handle events from a device API category to
    /// allow applications to handle important security events sent from a device.</para>
    /// </summary>
    public class SecurityEvents : EventBase
    {
        public const string CategoryID = "SECURITY";

        public SecurityEvents() : base(CategoryID)
        {
        }

        public bool USERCERT_UPDATE_DECRYPTED(IList<string> data)
        {
            UserCertUpdateOperation operation = UserCertUpdateOperation.Decrypted;
            // This Enum.Parse overload is case-sensitive, and a status name that does not match
            // throws before anything is published.
            UserCertUpdateStatus status = (UserCertUpdateStatus)System.Enum.Parse(typeof(UserCertUpdateStatus), data[0]);
            Messenger.Publish<UserCertUpdateStatusMessage>(new UserCertUpdateStatusMessage(this, operation, status));
            return true;
        }

        public bool USERCERT_UPDATE_PARSE(IList<string> data)
        {
            UserCertUpdateOperation operation = UserCertUpdateOperation.Parse;
            UserCertUpdateStatus status = (UserCertUpdateStatus)System.Enum.Parse(typeof(UserCertUpdateStatus), data[0]);
            Messenger.Publish<UserCertUpdateStatusMessage>(new UserCertUpdateStatusMessage(this, operation, status));
            return true;
        }

        public bool USERCERT_UPDATE_VALIDATION(IList<string> data)
        {
            UserCertUpdateOperation operation = UserCertUpdateOperation.Validation;
            UserCertUpdateStatus status = (UserCertUpdateStatus)System.Enum.Parse(typeof(UserCertUpdateStatus), data[0]);
            Messenger.Publish<UserCertUpdateStatusMessage>(new UserCertUpdateStatusMessage(this, operation, status));
            return true;
        }

        public bool USERCERT_UPDATE_COMPLETE(IList<string> data)
        {
            UserCertUpdateOperation operation = UserCertUpdateOperation.UpdateComplete;
            UserCertUpdateStatus status = (UserCertUpdateStatus)System.Enum.Parse(typeof(UserCertUpdateStatus), data[0]);
            // Only this event reads a second field. The other handlers leave StatusResult at the
            // constructor's NOT_SET default.
            UserCertUpdateStatusResult statusResult = (UserCertUpdateStatusResult)System.Enum.Parse(typeof(UserCertUpdateStatusResult), data[1]);
            Messenger.Publish<UserCertUpdateStatusMessage>(new UserCertUpdateStatusMessage(this, operation, status, statusResult));
            return true;
        }
    }
}

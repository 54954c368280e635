/*
 * Carries one step of a user certificate update on the messenger: which operation ran, its status,
 * and an optional result.
 */
using MvvmCross.Plugins.Messenger;

namespace ObsaLix.Core.Devices.Events
{
    public class UserCertUpdateStatusMessage : MvxMessage
    {
        public UserCertUpdateOperation Operation { get; protected set; }

        public UserCertUpdateStatus Status { get; protected set; }

        public UserCertUpdateStatusResult StatusResult { get; protected set; }

        /// <summary>
        /// StatusResult defaults to NOT_SET. SecurityEvents passes a real result only for the
        /// completion event.
        /// </summary>
        public UserCertUpdateStatusMessage(object sender, UserCertUpdateOperation operation, UserCertUpdateStatus status, UserCertUpdateStatusResult statusResult = UserCertUpdateStatusResult.NOT_SET) : base(sender)
        {
            this.Operation = operation;
            this.Status = status;
            this.StatusResult = statusResult;
        }
    }
}

/*
 * Logs a user in and out of the device by sending login and logout messages through the shared
 * message processor. The logged-in user name is kept in step on both this controller and the
 * device. Login failures are mapped from response error codes to exceptions, and each failure path
 * clears the user before throwing.
 */
using ObsaLix.Core.Messaging.Errors;
using ObsaLix.Core.Messaging.Messages;

using System;
using System.Linq;

using System.Threading.Tasks;

namespace ObsaLix.Core.Devices.Controllers
{
    public class InvalidUsernameOrPasswordException : Exception
    {
        public InvalidUsernameOrPasswordException()
            : this("Invalid Username or Password")
        { }
        public InvalidUsernameOrPasswordException(string message)
            : base(message)
        { }
        public InvalidUsernameOrPasswordException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    public class TooManyUsersLoggedInException : Exception
    {
        /// <summary>
        /// Unlike InvalidUsernameOrPasswordException, the parameterless constructor supplies no
        /// custom message.
        /// </summary>
        public TooManyUsersLoggedInException()
        { }
        public TooManyUsersLoggedInException(string message)
            : base(message)
        { }
        public TooManyUsersLoggedInException(string message, Exception innerException)
            : base(message, innerException)
        { }
    }

    public class AuthenticationController : ControllerBase, IAuthenticationController
    {
        string _loggedInUser;
        public string LoggedInUser
        {
            get { return _loggedInUser; }
            // Writes through to the device's LoggedInUser as well, and raises change notification
            // so bindings see the new user.
            set { Device.LoggedInUser = _loggedInUser = value; RaisePropertyChanged(() => LoggedInUser); }
        }
        public async Task LoginAsync(string username, string password)
        {
            var response = await MessageProcessor.SendWaitResponseAsync(new LoginMessage { Username = username, Password = password });
            // A more-parameters-expected error is reported the same way as bad credentials.
            if (response.Errors.Any(e => e.Code == ErrorInvalidUsernameOrPassword.CodeID)|| response.Errors.Any(e => e.Code == ErrorMoreParametersExpected.CodeID))
            {
                LoggedInUser = string.Empty;
                throw new InvalidUsernameOrPasswordException();
            }
            if (response.Errors.Any(e => e.Code == ErrorTooManyUsersLoggedIn.CodeID))
            {
                LoggedInUser = string.Empty;
                throw new TooManyUsersLoggedInException();
            }
            // Any remaining error ends up here, and only the first error's description is carried
            // in the exception.
            if (response.Errors.Any())
            {
                LoggedInUser = string.Empty;
                throw new Exception(response.Errors.First().Description);
            }
            LoggedInUser = username;
        }

        public async Task LogoutAsync()
        {
            await MessageProcessor.SendWaitResponseAsync(new LogoutMessage());
            // This runs only after the logout response arrives. If sending throws, the user name
            // stays set.
            Device.LoggedInUser = LoggedInUser = string.Empty;
        }
    }
}

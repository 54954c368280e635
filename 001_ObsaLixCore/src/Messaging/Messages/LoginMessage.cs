/*
 * A login command built from the username and password. It consumes no reply lines itself, and it
 * finishes on the base rule, on a "!Info : User" line, or once an invalid-login or too-many-users
 * error has been recorded.
 */
using System;
using System.Linq;
using ObsaLix.Core.Messaging.Errors;

namespace ObsaLix.Core.Messaging.Messages
{
    public class LoginMessage : CommandMessage
    {
        public string Username { get; set; }
        public string Password { get; set; }

        public string CommandFormat { get; } = "login({0},{1})";

        public override string CommandText => string.Format(CommandFormat, Username, Password);

        protected override bool OnProcessLine(string line)
        {
            return false;
        }

        protected override bool OnHasResponseFinished(string line)
        {
            return base.OnHasResponseFinished(line)
                || line.Contains("!Info : User")
                || this.Errors.Any(e => e.Code == ErrorInvalidUsernameOrPassword.CodeID
                                     || e.Code == ErrorTooManyUsersLoggedIn.CodeID)
                ;
        }
 
        /// <summary>
        /// Console output uses this text for the request, so the password shows only as asterisks.
        /// </summary>
        public override string ToString()
        {
            return GetType().Name + " " + string.Format(CommandFormat, Username, "********");
        }

    }
}

/*
 * Edits the device security settings for one admin and four numbered users through a working copy,
 * CopySecuritySettings, which Create must supply before any property is read. Each bound property
 * reads and writes that copy, adding or removing validation errors by property name as input
 * arrives. Password and confirmation boxes keep their raw text locally. The copy gets a password
 * only when both boxes match and pass the rules; otherwise it gets an empty string. SaveSettings
 * hands the copy to the live configuration and the device only when it has changes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ObsaLix.Core.Model;
using ObsaLix.Core.Providers;
using ObsaLix.Core.Resources;
using System.Text.RegularExpressions;

namespace ObsaLix.Core.ViewModels.Settings
{
    public class UserSettingsViewModel : BaseSettingsPageViewModel
    {
        /// <summary>
        /// Seconds, exposed to the view only as whole minutes through MaxTimeoutInMinutes.
        /// </summary>
        private readonly uint MaxTimeoutInSeconds = 32767;
        /// <summary>
        /// Raw text typed into the admin password boxes. These start null because nothing loads
        /// them from the settings, and Admin_Password in the copy changes only through the
        /// validators below.
        /// </summary>
        private string _adminPassword;
        private string _adminConfirmPassword;
        /// <summary>
        /// Set only by the IsAdminTimeoutEnabled setter. True forces the getter to report enabled;
        /// false lets it fall back to whether Admin_Timeout is nonzero.
        /// </summary>
        private bool _isAdminTimeoutEnabled;
        /// <summary>
        /// Minutes saved when the admin timeout is switched off and restored when it is switched
        /// back on. 0 means nothing is saved, and enabling then uses 1 minute.
        /// </summary>
        private uint _lastAdminTimeout;

        /// <summary>
        /// Must run before any other member is used, since every property dereferences
        /// CopySecuritySettings.
        /// </summary>
        public void Create(SecuritySettings item)
        {
            CopySecuritySettings = item;

            // AcceptChanges is called here and again after a completed save. SaveSettings and
            // CancelSettings act only when HasChanges returns true.
            CopySecuritySettings.AcceptChanges();
        }

        public SecuritySettings CopySecuritySettings { get; private set; }

        public override bool ShowSaveButton => true;

        public override async Task SaveSettings()
        {
            // With no changes, neither the configuration nor the device is touched.
            if (CopySecuritySettings.HasChanges())
            {
                // Passes the working copy first and the live ConfigurationService security
                // settings second; CancelSettings passes them in the reverse order.
                UpdateSettingsValues(CopySecuritySettings, ConfigurationService.Configuration.Security);

                // The push and the system save run one after the other. If either throws, the
                // AcceptChanges call below is skipped, so HasChanges stays true and the next save
                // runs them again.
                await this.DeviceManagerService.PushSettings();
                await this.DeviceManagerService.SaveSystemSettings();

                CopySecuritySettings.AcceptChanges();
            }
        }

        /// <summary>
        /// Uses the same helper as SaveSettings with the two arguments swapped, and does not call
        /// AcceptChanges or contact the device. The local username and password text fields keep
        /// whatever was typed.
        /// </summary>
        public override void CancelSettings()
        {
            if (CopySecuritySettings.HasChanges())
            {
                UpdateSettingsValues(ConfigurationService.Configuration.Security, CopySecuritySettings);
            }
        }

        /// <summary>
        /// 32767 / 60 is 546 in integer division, so the view's bound is 546 minutes, or 32760
        /// seconds.
        /// </summary>
        public uint MaxTimeoutInMinutes => MaxTimeoutInSeconds / 60;

        #region admin
        /// <summary>
        /// Unlike the numbered users, the admin name is written to the copy without the username
        /// pattern check.
        /// </summary>
        public string AdminUsername
        {
            get { return CopySecuritySettings.Admin_Username; }
            set
            {
                CopySecuritySettings.Admin_Username = value;
                RaisePropertyChanged(() => AdminUsername);
            }
        }

        public string AdminPassword
        {
            get { return _adminPassword; }
            set
            {
                // The raw text is stored before validation, so that AdminConfirmPassword's setter
                // compares against the latest value.
                _adminPassword = value;

                // Admin_Password gets the text only when it passes ValidatePassword and equals the
                // confirmation. Otherwise it is set to an empty string, even if it held a value
                // before.
                CopySecuritySettings.Admin_Password = ValidatePassword(value, _adminConfirmPassword, nameof(AdminPassword), nameof(AdminConfirmPassword));
                RaisePropertyChanged(() => AdminPassword);
            }
        }

        public string AdminConfirmPassword
        {
            get { return _adminConfirmPassword; }
            set
            {
                _adminConfirmPassword = value;
                // Typing the confirmation can also complete a valid pair. With 'abcde' already in
                // the password box, entering 'abcde' here stores 'abcde' and clears both fields'
                // errors.
                CopySecuritySettings.Admin_Password = ValidateConfirmPassword(value, _adminPassword, nameof(AdminConfirmPassword), nameof(AdminPassword));
                RaisePropertyChanged(() => AdminConfirmPassword);
            }
        }

        public uint AdminTimeoutInMinutes
        {
            // Admin_Timeout is in seconds. 90 seconds reads as 1 minute because integer division
            // drops the remainder.
            get { return CopySecuritySettings.Admin_Timeout / 60; }
            set
            {
                // Writes only while the timeout counts as enabled; otherwise the value is ignored
                // but the notification still fires. 5 minutes is stored as 300 seconds.
                if (IsAdminTimeoutEnabled)
                {
                    CopySecuritySettings.Admin_Timeout = value * 60;
                }
                RaisePropertyChanged(() => AdminTimeoutInMinutes);
            }
        }

        public bool IsAdminTimeoutEnabled
        {
            get
            {
                //return the user bool value if it has been set explicitly
                //otherwise return based on whether there's a timeout value
                if (_isAdminTimeoutEnabled) { return _isAdminTimeoutEnabled; }

                // Because a false flag falls through to here, switching the timeout off only holds
                // once the setter has set Admin_Timeout to 0.
                return CopySecuritySettings.Admin_Timeout != 0;
            }
            set
            {
                _isAdminTimeoutEnabled = value;

                if (value)
                {
                    // The flag was set just above, so the minutes setter accepts this write. A
                    // saved 10 restores 600 seconds; a saved 0 gives 60.
                    AdminTimeoutInMinutes = _lastAdminTimeout == 0 ? 1 : _lastAdminTimeout;
                }
                else
                {
                    // Disabling with Admin_Timeout at 600 saves 10 minutes. Setting 0 minutes then
                    // passes the enabled check, because the flag is false but 600 is nonzero.
                    // Admin_Timeout becomes 0 and the getter then reports disabled.
                    _lastAdminTimeout = AdminTimeoutInMinutes;
                    AdminTimeoutInMinutes = 0;
                }
                // Reports the name and the minutes after the change, for example 0 once the
                // timeout is disabled.
                UsageReporting.ReportUsage("Settings_User_TimeoutEnabled", $"{AdminUsername} {AdminTimeoutInMinutes}");


                RaisePropertyChanged(() => AdminTimeoutInMinutes);
                RaisePropertyChanged(() => IsAdminTimeoutEnabled);
            }
        }

        /// <summary>
        /// Read-only, so the admin role cannot be changed through this view model.
        /// </summary>
        public UserRole AdminRole => CopySecuritySettings.Admin_Role;
        #endregion

        #region user1

        /// <summary>
        /// Holds the last typed name, valid or not. While it is empty, the getter shows
        /// User1_Username from the copy instead.
        /// </summary>
        private string _user1Username = string.Empty;
        public string User1Username
        {
            get
            {
                // An empty entry fails validation and also makes this fall back to the stored
                // name.
                return string.IsNullOrEmpty(_user1Username) ? CopySecuritySettings.User1_Username : _user1Username;
            }
            set
            {
                // Only names that pass the pattern reach the copy. An invalid one such as '2op'
                // stays in the field and is shown with an error, while the copy keeps its previous
                // name.
                if (ValidateUserName(value, nameof(User1Username)))
                {
                    CopySecuritySettings.User1_Username = value;
                }
                _user1Username = value;
                RaisePropertyChanged(() => User1Username);
            }
        }

        private string _user1Password;
        public string User1Password
        {
            get
            {
                return _user1Password;
            }
            set
            {
                _user1Password = value;
                // This follows the same pairing as the admin password. User1_Password gets the
                // text only when both boxes match and pass the rules, and an empty string
                // otherwise.
                CopySecuritySettings.User1_Password = ValidatePassword(value, _user1ConfirmPassword, nameof(User1Password), nameof(User1ConfirmPassword));
                RaisePropertyChanged(() => User1Password);
            }
        }

        private string _user1ConfirmPassword;
        public string User1ConfirmPassword
        {
            get
            {
                return _user1ConfirmPassword;
            }
            set
            {
                _user1ConfirmPassword = value;
                CopySecuritySettings.User1_Password = ValidateConfirmPassword(value, _user1Password, nameof(User1ConfirmPassword), nameof(User1Password));
                RaisePropertyChanged(() => User1ConfirmPassword);
            }
        }

        /// <summary>
        /// These play the same roles as the admin timeout fields: an explicit enable flag, and the
        /// minutes saved when the timeout is switched off.
        /// </summary>
        private bool _isUser1TimeoutEnabled;
        private uint _lastUser1Timeout;

        public uint User1TimeoutInMinutes
        {
            get { return CopySecuritySettings.User1_Timeout / 60; }
            set
            {
                if (IsUser1TimeoutEnabled)
                {
                    CopySecuritySettings.User1_Timeout = value * 60;
                }
                RaisePropertyChanged(() => User1TimeoutInMinutes);
            }
        }

        public bool IsUser1TimeoutEnabled
        {
            get
            {
                //return the user bool value if it has been set explicitly
                //otherwise return based on whether there's a timeout value
                if (_isUser1TimeoutEnabled) { return _isUser1TimeoutEnabled; }
                return CopySecuritySettings.User1_Timeout != 0;
            }
            set
            {
                _isUser1TimeoutEnabled = value;

                if (value)
                {
                    // With nothing saved yet, enabling starts the timeout at 1 minute, or 60
                    // seconds.
                    User1TimeoutInMinutes = _lastUser1Timeout == 0 ? 1 : _lastUser1Timeout;
                }
                else
                {
                    _lastUser1Timeout = User1TimeoutInMinutes;
                    User1TimeoutInMinutes = 0;
                }

                // Logged under the same usage key as the admin and the other users, told apart
                // only by the name in the text.
                UsageReporting.ReportUsage("Settings_User_TimeoutEnabled", $"{User1Username} {User1TimeoutInMinutes}");

                RaisePropertyChanged(() => User1TimeoutInMinutes);
                RaisePropertyChanged(() => IsUser1TimeoutEnabled);
            }
        }

        /// <summary>
        /// Unlike the admin role, user roles can be set and are written straight to the copy.
        /// </summary>
        public UserRole User1Role
        {
            get
            {
                return CopySecuritySettings.User1_Role;

            }
            set
            {
                CopySecuritySettings.User1_Role = value;
                RaisePropertyChanged(() => User1Role);
            }
        }
        #endregion

        #region user2

        /// <summary>
        /// User2 through User4 repeat the User1 rules, each bound to its own fields in the copy.
        /// </summary>
        private string _user2Username = string.Empty;
        public string User2Username
        {
            get
            {
                return string.IsNullOrEmpty(_user2Username) ? CopySecuritySettings.User2_Username : _user2Username;
            }
            set
            {
                if (ValidateUserName(value, nameof(User2Username)))
                {
                    CopySecuritySettings.User2_Username = value;
                }
                _user2Username = value;
                RaisePropertyChanged(() => User2Username);
            }
        }

        private string _user2Password;
        public string User2Password
        {
            get
            {
                return _user2Password;
            }
            set
            {
                _user2Password = value;
                CopySecuritySettings.User2_Password = ValidatePassword(value, _user2ConfirmPassword, nameof(User2Password), nameof(User2ConfirmPassword));
                RaisePropertyChanged(() => User2Password);
            }
        }

        private string _user2ConfirmPassword;
        public string User2ConfirmPassword
        {
            get
            {
                return _user2ConfirmPassword;
            }
            set
            {
                _user2ConfirmPassword = value;
                // A mismatch sets User2_Password to empty even when the password box alone is
                // valid.
                CopySecuritySettings.User2_Password = ValidateConfirmPassword(value, _user2Password, nameof(User2ConfirmPassword), nameof(User2Password));
                RaisePropertyChanged(() => User2ConfirmPassword);
            }
        }

        private bool _isUser2TimeoutEnabled;
        private uint _lastUser2Timeout;

        public uint User2TimeoutInMinutes
        {
            get { return CopySecuritySettings.User2_Timeout / 60; }
            set
            {
                if (IsUser2TimeoutEnabled)
                {
                    CopySecuritySettings.User2_Timeout = value * 60;
                }
                RaisePropertyChanged(() => User2TimeoutInMinutes);
            }
        }

        public bool IsUser2TimeoutEnabled
        {
            get
            {
                //return the user bool value if it has been set explicitly
                //otherwise return based on whether there's a timeout value
                if (_isUser2TimeoutEnabled) { return _isUser2TimeoutEnabled; }
                return CopySecuritySettings.User2_Timeout != 0;
            }
            set
            {
                _isUser2TimeoutEnabled = value;

                if (value)
                {
                    // The admin and each user keep their own saved minutes, so switching one
                    // user's timeout does not affect another's.
                    User2TimeoutInMinutes = _lastUser2Timeout == 0 ? 1 : _lastUser2Timeout;
                }
                else
                {
                    _lastUser2Timeout = User2TimeoutInMinutes;
                    User2TimeoutInMinutes = 0;
                }
                UsageReporting.ReportUsage("Settings_User_TimeoutEnabled", $"{User2Username} {User2TimeoutInMinutes}");

                RaisePropertyChanged(() => User2TimeoutInMinutes);
                RaisePropertyChanged(() => IsUser2TimeoutEnabled);
            }
        }

        public UserRole User2Role
        {
            get
            {
                return CopySecuritySettings.User2_Role;

            }
            set
            {
                CopySecuritySettings.User2_Role = value;
                RaisePropertyChanged(() => User2Role);
            }
        }
        #endregion

        #region user3

        private string _user3Username = string.Empty;
        public string User3Username
        {
            get
            {
                return string.IsNullOrEmpty(_user3Username) ? CopySecuritySettings.User3_Username : _user3Username;
            }
            set
            {
                if (ValidateUserName(value, nameof(User3Username)))
                {
                    CopySecuritySettings.User3_Username = value;
                }
                _user3Username = value;
                RaisePropertyChanged(() => User3Username);
            }
        }

        private string _user3Password;
        public string User3Password
        {
            get
            {
                return _user3Password;
            }
            set
            {
                _user3Password = value;
                // Runs even while the confirmation is still null, which counts as a mismatch and
                // stores an empty password.
                CopySecuritySettings.User3_Password = ValidatePassword(value, _user3ConfirmPassword, nameof(User3Password), nameof(User3ConfirmPassword));
                RaisePropertyChanged(() => User3Password);
            }
        }

        private string _user3ConfirmPassword;
        public string User3ConfirmPassword
        {
            get
            {
                return _user3ConfirmPassword;
            }
            set
            {
                _user3ConfirmPassword = value;
                CopySecuritySettings.User3_Password = ValidateConfirmPassword(value, _user3Password, nameof(User3ConfirmPassword), nameof(User3Password));
                RaisePropertyChanged(() => User3ConfirmPassword);
            }
        }

        private bool _isUser3TimeoutEnabled;
        private uint _lastUser3Timeout;

        public uint User3TimeoutInMinutes
        {
            get { return CopySecuritySettings.User3_Timeout / 60; }
            set
            {
                if (IsUser3TimeoutEnabled)
                {
                    CopySecuritySettings.User3_Timeout = value * 60;
                }
                RaisePropertyChanged(() => User3TimeoutInMinutes);
            }
        }

        public bool IsUser3TimeoutEnabled
        {
            get
            {
                //return the user bool value if it has been set explicitly
                //otherwise return based on whether there's a timeout value
                if (_isUser3TimeoutEnabled) { return _isUser3TimeoutEnabled; }
                return CopySecuritySettings.User3_Timeout != 0;
            }
            set
            {
                _isUser3TimeoutEnabled = value;

                if (value)
                {
                    User3TimeoutInMinutes = _lastUser3Timeout == 0 ? 1 : _lastUser3Timeout;
                }
                else
                {
                    _lastUser3Timeout = User3TimeoutInMinutes;
                    User3TimeoutInMinutes = 0;
                }
                // The reported minutes come from User3_Timeout after the change, so they read 0
                // when disabling.
                UsageReporting.ReportUsage("Settings_User_TimeoutEnabled", $"{User3Username} {User3TimeoutInMinutes}");


                RaisePropertyChanged(() => User3TimeoutInMinutes);
                RaisePropertyChanged(() => IsUser3TimeoutEnabled);
            }
        }

        public UserRole User3Role
        {
            get
            {
                return CopySecuritySettings.User3_Role;

            }
            set
            {
                CopySecuritySettings.User3_Role = value;
                RaisePropertyChanged(() => User3Role);
            }
        }

        #endregion

        #region user4

        private string _user4Username = string.Empty;
        public string User4Username
        {
            get
            {
                return string.IsNullOrEmpty(_user4Username) ? CopySecuritySettings.User4_Username : _user4Username;
            }
            set
            {
                // A name that fails the check leaves User4_Username as it was, but the invalid
                // text is still kept in _user4Username for display.
                if (ValidateUserName(value, nameof(User4Username)))
                {
                    CopySecuritySettings.User4_Username = value;
                }
                _user4Username = value;
                RaisePropertyChanged(() => User4Username);
            }
        }

        private string _user4Password;
        public string User4Password
        {
            get
            {
                return _user4Password;
            }
            set
            {
                _user4Password = value;
                CopySecuritySettings.User4_Password = ValidatePassword(value, _user4ConfirmPassword, nameof(User4Password), nameof(User4ConfirmPassword));
                RaisePropertyChanged(() => User4Password);
            }
        }

        private string _user4ConfirmPassword;
        public string User4ConfirmPassword
        {
            get
            {
                return _user4ConfirmPassword;
            }
            set
            {
                _user4ConfirmPassword = value;
                CopySecuritySettings.User4_Password = ValidateConfirmPassword(value, _user4Password, nameof(User4ConfirmPassword), nameof(User4Password));
                RaisePropertyChanged(() => User4ConfirmPassword);
            }
        }

        private bool _isUser4TimeoutEnabled;
        private uint _lastUser4Timeout;

        public uint User4TimeoutInMinutes
        {
            get { return CopySecuritySettings.User4_Timeout / 60; }
            set
            {
                if (IsUser4TimeoutEnabled)
                {
                    CopySecuritySettings.User4_Timeout = value * 60;
                }
                RaisePropertyChanged(() => User4TimeoutInMinutes);
            }
        }

        public bool IsUser4TimeoutEnabled
        {
            get
            {
                //return the user bool value if it has been set explicitly
                //otherwise return based on whether there's a timeout value
                if (_isUser4TimeoutEnabled) { return _isUser4TimeoutEnabled; }
                return CopySecuritySettings.User4_Timeout != 0;
            }
            set
            {
                _isUser4TimeoutEnabled = value;

                if (value)
                {
                    User4TimeoutInMinutes = _lastUser4Timeout == 0 ? 1 : _lastUser4Timeout;
                }
                else
                {
                    _lastUser4Timeout = User4TimeoutInMinutes;
                    User4TimeoutInMinutes = 0;
                }
                UsageReporting.ReportUsage("Settings_User_TimeoutEnabled", $"{User4Username} {User4TimeoutInMinutes}");

                RaisePropertyChanged(() => User4TimeoutInMinutes);
                RaisePropertyChanged(() => IsUser4TimeoutEnabled);
            }
        }

        public UserRole User4Role
        {
            get
            {
                return CopySecuritySettings.User4_Role;

            }
            set
            {
                CopySecuritySettings.User4_Role = value;
                RaisePropertyChanged(() => User4Role);
            }
        }

        #endregion

        /// <summary>
        /// Returns true and clears the field's error when the name is an ASCII letter followed only
        /// by word characters. \w also admits digits, underscores and non-ASCII letters. 'op_2'
        /// passes; '2op', 'a b' and the empty string fail and get the hint error.
        /// </summary>
        private bool ValidateUserName(string newUserName, string propertyName)
        {
            if (Regex.IsMatch(newUserName, @"^[a-zA-Z]\w*$"))
            {
                RemoveError(propertyName);
                return true;
            }
            else
            {
                AddError(LocalStrings.Settings_Users_UsernameHint, propertyName);
                return false;
            }
        }

        /// <summary>
        /// Returns the password to store, or an empty string, adding an error to propertyName in
        /// both failing cases. Checks run in order: null or empty text, any space, or fewer than 5
        /// characters fails first. After that the two texts must be equal. 'abc' fails on length;
        /// 'abcde' against a null confirmation fails as a mismatch.
        /// </summary>
        private string ValidatePassword(string newPassword, string comparePassword, string propertyName, string comparePropertyName)
        {
            string password;

            if (string.IsNullOrEmpty(newPassword) || newPassword.Contains(" ") || newPassword.Length < 5)
            {
                password = string.Empty;
                AddError($"{String.Format(LocalStrings.Error_InvalidValue, LocalStrings.Settings_Users_Password)}. {LocalStrings.Settings_Users_PasswordHint}", propertyName);
            }
            else if (newPassword == comparePassword)
            {
                password = newPassword;
                // A valid matching pair clears the errors on both fields, so a mismatch error left
                // earlier on the other field goes away too.
                RemoveError(propertyName);
                RemoveError(comparePropertyName);
            }
            else
            {
                password = string.Empty;
                AddError(String.Format(LocalStrings.Error_InvalidValue, LocalStrings.Settings_Users_ConfirmPassword), propertyName);
            }

            return password;
        }

        /// <summary>
        /// The confirmation setters call this with the field names in their own order, and the
        /// names are swapped again when passed to ValidatePassword. So a length or space error for
        /// a matching pair lands on the password field, not on the confirmation.
        /// </summary>
        private string ValidateConfirmPassword(string newPassword, string comparePassword, string propertyName, string comparePropertyName)
        {
            string password;

            // Equality is checked here; when the two match, the password field's length and space
            // rules are applied as well.
            if (newPassword != comparePassword)
            {
                // A mismatch clears the stored password even when the password box on its own is
                // valid.
                password = string.Empty;
                AddError(String.Format(LocalStrings.Error_InvalidValue, LocalStrings.Settings_Users_ConfirmPasswordDoNotMatch), propertyName);
            }
            else if (newPassword == comparePassword)
            {
                // The confirmation's error is cleared before ValidatePassword runs. It stays
                // cleared even if the password then fails its length or space rules.
                RemoveError(propertyName);
                password = ValidatePassword(comparePassword, newPassword, comparePropertyName, propertyName);
            }
            else
            {
                password = string.Empty;
            }
            return password;
        }
    }
}

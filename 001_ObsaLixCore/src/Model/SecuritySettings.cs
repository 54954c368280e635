using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ObsaLix.Core.Model.Security;
using ObsaLix.Core.Devices;

namespace ObsaLix.Core.Model
{
    /// <summary>
    /// Holds the login settings for one admin and four user slots. Each value is stored under a
    /// string alias via GetValue/SetValue, so the alias constants below must stay unique and must
    /// not change between the constructor and the properties.
    /// </summary>
    public class SecuritySettings
        : DaltalinBase
    {
        private const string _aliasAdminRole = "Admin_Role";
        private const string _aliasAdminUsername = "Admin_Username";
        private const string _aliasAdminTimeout = "Admin_Timeout";
        private const string _aliasAdminPassword = "Admin_Password";

        private const string _aliasUser1Role = "User1_Role";
        private const string _aliasUser1Username = "User1_Username";
        private const string _aliasUser1Timeout = "User1_Timeout";
        private const string _aliasUser1Password = "User1_Password";

        private const string _aliasUser2Role = "User2_Role";
        private const string _aliasUser2Username = "User2_Username";
        private const string _aliasUser2Timeout = "User2_Timeout";
        private const string _aliasUser2Password = "User2_Password";

        private const string _aliasUser3Role = "User3_Role";
        private const string _aliasUser3Username = "User3_Username";
        private const string _aliasUser3Timeout = "User3_Timeout";
        private const string _aliasUser3Password = "User3_Password";

        private const string _aliasUser4Role = "User4_Role";
        private const string _aliasUser4Username = "User4_Username";
        private const string _aliasUser4Timeout = "User4_Timeout";
        private const string _aliasUser4Password = "User4_Password";

        public SecuritySettings()
        {
            // The constructor seeds every alias. Each typed getter casts the stored value
            // directly, so reading an alias that was never set would fail in the cast rather than
            // yield a default.
            FullName = "System.Security";

            //// Admin
            SetValue(UserRole.Administrator, _aliasAdminRole);
            SetValue("admin", _aliasAdminUsername);
            // The literal is cast to uint to match the (uint) cast in the Timeout getters. A boxed
            // int would not unbox to uint and would throw InvalidCastException on read. The same
            // applies to the other four slots.
            SetValue((uint) 300, _aliasAdminTimeout);
            SetValue("", _aliasAdminPassword);

            //// User1
            SetValue(UserRole.PowerUser, _aliasUser1Role);
            SetValue("user1", _aliasUser1Username);
            SetValue((uint) 300, _aliasUser1Timeout);
            SetValue("", _aliasUser1Password);

            //// User2
            SetValue(UserRole.User, _aliasUser2Role);
            SetValue("user2", _aliasUser2Username);
            SetValue((uint) 300, _aliasUser2Timeout);
            SetValue("", _aliasUser2Password);

            //// User3
            SetValue(UserRole.User, _aliasUser3Role);
            SetValue("user3", _aliasUser3Username);
            SetValue((uint) 300, _aliasUser3Timeout);
            SetValue("", _aliasUser3Password);

            //// User4
            SetValue(UserRole.User, _aliasUser4Role);
            SetValue("user4", _aliasUser4Username);
            SetValue((uint) 300, _aliasUser4Timeout);
            SetValue("", _aliasUser4Password);
        }

        /// <summary>
        /// Internaly used to override the default alias.
        /// </summary>
        /// <value>The alias.</value>
        [XmlIgnore]
        [InternalOnlyProperty]
        public override string Alias
        {
            get { return base.Alias; }
            set { base.Alias = value; }
        }

        /// <summary>
        /// The property currently logged in user.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public string CurrentUser
        {
            get { return (string)GetValue("CurrentUser"); }
            set { SetValueNoTrackUndo(value, "CurrentUser"); }
        }

        /// <summary>
        /// The first username that matches wins, checked in slot order from Admin to User4. If two
        /// slots share a username, the later slot's role is never returned. A user who matches no
        /// slot gets UserRole.User.
        /// </summary>
        [XmlIgnore]
        [InternalOnlyProperty]
        public UserRole CurrentUserRole
        {
            get
            {
                var currentUser = CurrentUser;

                if (string.IsNullOrEmpty(currentUser))
                {
                    return UserRole.Administrator;
                }

                if (currentUser == Admin_Username)
                {
                    return Admin_Role;
                }
                if (currentUser == User1_Username)
                {
                    return User1_Role;
                }
                if (currentUser == User2_Username)
                {
                    return User2_Role;
                }
                if (currentUser == User3_Username)
                {
                    return User3_Role;
                }
                if (currentUser == User4_Username)
                {
                    return User4_Role;
                }

                return UserRole.User;
            }
        }

        /// <summary>
        /// Determines whether [is user authorized to] [the specified required access token ID].
        /// </summary>
        /// <param name="requiredAccessTokenID">The required access token ID of the command or configuration.</param>
        /// <returns>
        ///   <c>true</c> if [is user authorized to] [the specified required access token ID]; otherwise, <c>false</c>.
        /// </returns>
        public bool ValidateUserAccess(string requiredAccessTokenID)
        {
            // An unknown token ID yields false, and so does a null ID when no token has a null ID.
            // If token IDs repeat, only the first matching entry counts.
            var requiredAccessToken =
                Configuration.Variant.AllowedAccessTokens.FirstOrDefault(a => a.AccessTokenID == requiredAccessTokenID);

            if (requiredAccessToken == null)
            {
                return false;
            }

            // This treats UserRole values as ordered. Access is granted when the current role's
            // value is at least the token's minimum, so reordering the enum members changes who
            // passes.
            return requiredAccessToken.MinRequiredUserRole <= CurrentUserRole;
        }


        /// <summary>
        /// Returns null when no token has this ID. If IDs repeat, the first match is returned.
        /// </summary>
        public BaseSecurityAccessToken GetSecurityAccessTokenById(string tokenID)
        {
            return Configuration.Variant.AllowedAccessTokens.FirstOrDefault(a => a.AccessTokenID == tokenID);
        }

        /// <summary>
        /// Gets or sets the admin_ username.
        /// </summary>
        /// <value>The admin_ username.</value>
        public string Admin_Username
        {
            get { return (string)GetValue(_aliasAdminUsername); }
            set { SetValueNoTrackUndo(value, _aliasAdminUsername); }
        }

        /// <summary>
        /// Gets or sets the admin_ password.
        /// </summary>
        /// <value>The admin_ password.</value>
        [XmlIgnore]
        [DeviceIgnorePropertyIf("")]
        [DeviceWriteOnlyProperty]
        public string Admin_Password
        {
            get { return (string)GetValue(_aliasAdminPassword); }
            set { SetValueNoTrackUndo(value, _aliasAdminPassword); }
        }

        /// <summary>
        /// Gets or sets the admin_ timeout.
        /// </summary>
        /// <value>The admin_ timeout.</value>
        public uint Admin_Timeout
        {
            get { return (uint)GetValue(_aliasAdminTimeout); }
            set { SetValueNoTrackUndo(value, _aliasAdminTimeout); }
        }

        /// <summary>
        /// Gets or sets the admin_ role.
        /// </summary>
        /// <value>The admin_ role.</value>
        public UserRole Admin_Role
        {
            get { return (UserRole)GetValue(_aliasAdminRole); }
            set { SetValueNoTrackUndo(value, _aliasAdminRole); }
        }

        /// <summary>
        /// Gets or sets the user1_ username.
        /// </summary>
        /// <value>The user1_ username.</value>
        public string User1_Username
        {
            get { return (string)GetValue(_aliasUser1Username); }
            set { SetValueNoTrackUndo(value, _aliasUser1Username); }
        }

        /// <summary>
        /// Gets or sets the user1_ password.
        /// </summary>
        /// <value>The user1_ password.</value>
        [XmlIgnore]
        [DeviceIgnorePropertyIf("")]
        [DeviceWriteOnlyProperty]
        public string User1_Password
        {
            get { return (string)GetValue(_aliasUser1Password); }
            set { SetValueNoTrackUndo(value, _aliasUser1Password); }
        }

        /// <summary>
        /// Gets or sets the user1_ timeout.
        /// </summary>
        /// <value>The user1_ timeout.</value>
        public uint User1_Timeout
        {
            get { return (uint)GetValue(_aliasUser1Timeout); }
            set { SetValueNoTrackUndo(value, _aliasUser1Timeout); }
        }

        /// <summary>
        /// Gets or sets the user1_ role.
        /// </summary>
        /// <value>The user1_ role.</value>
        public UserRole User1_Role
        {
            get { return (UserRole)GetValue(_aliasUser1Role); }
            set { SetValueNoTrackUndo(value, _aliasUser1Role); }
        }

        /// <summary>
        /// Gets or sets the user2_ username.
        /// </summary>
        /// <value>The user2_ username.</value>
        public string User2_Username
        {
            get { return (string)GetValue(_aliasUser2Username); }
            set { SetValueNoTrackUndo(value, _aliasUser2Username); }
        }

        /// <summary>
        /// Gets or sets the user2_ password.
        /// </summary>
        /// <value>The user2_ password.</value>
        [XmlIgnore]
        [DeviceIgnorePropertyIf("")]
        [DeviceWriteOnlyProperty]
        public string User2_Password
        {
            get { return (string)GetValue(_aliasUser2Password); }
            set { SetValueNoTrackUndo(value, _aliasUser2Password); }
        }

        /// <summary>
        /// Gets or sets the user2_ timeout.
        /// </summary>
        /// <value>The user2_ timeout.</value>
        public uint User2_Timeout
        {
            get { return (uint)GetValue(_aliasUser2Timeout); }
            set { SetValueNoTrackUndo(value, _aliasUser2Timeout); }
        }

        /// <summary>
        /// Gets or sets the user2_ role.
        /// </summary>
        /// <value>The user2_ role.</value>
        public UserRole User2_Role
        {
            get { return (UserRole)GetValue(_aliasUser2Role); }
            set { SetValueNoTrackUndo(value, _aliasUser2Role); }
        }

        /// <summary>
        /// Gets or sets the user3_ username.
        /// </summary>
        /// <value>The user3_ username.</value>
        public string User3_Username
        {
            get { return (string)GetValue(_aliasUser3Username); }
            set { SetValueNoTrackUndo(value, _aliasUser3Username); }
        }

        /// <summary>
        /// Gets or sets the user3_ password.
        /// </summary>
        /// <value>The user3_ password.</value>
        [XmlIgnore]
        [DeviceIgnorePropertyIf("")]
        [DeviceWriteOnlyProperty]
        public string User3_Password
        {
            get { return (string)GetValue(_aliasUser3Password); }
            set { SetValueNoTrackUndo(value, _aliasUser3Password); }
        }

        /// <summary>
        /// Gets or sets the user3_ timeout.
        /// </summary>
        /// <value>The user3_ timeout.</value>
        public uint User3_Timeout
        {
            get { return (uint)GetValue(_aliasUser3Timeout); }
            set { SetValueNoTrackUndo(value, _aliasUser3Timeout); }
        }

        /// <summary>
        /// Gets or sets the user3_ role.
        /// </summary>
        /// <value>The user3_ role.</value>
        public UserRole User3_Role
        {
            get { return (UserRole)GetValue(_aliasUser3Role); }
            set { SetValueNoTrackUndo(value, _aliasUser3Role); }
        }

        /// <summary>
        /// Gets or sets the user4_ username.
        /// </summary>
        /// <value>The user4_ username.</value>
        public string User4_Username
        {
            get { return (string)GetValue(_aliasUser4Username); }
            set { SetValueNoTrackUndo(value, _aliasUser4Username); }
        }

        /// <summary>
        /// Gets or sets the user4_ password.
        /// </summary>
        /// <value>The user4_ password.</value>
        [XmlIgnore]
        [DeviceIgnorePropertyIf("")]
        [DeviceWriteOnlyProperty]
        public string User4_Password
        {
            get { return (string)GetValue(_aliasUser4Password); }
            set { SetValueNoTrackUndo(value, _aliasUser4Password); }
        }

        /// <summary>
        /// Gets or sets the user4_ timeout.
        /// </summary>
        /// <value>The user4_ timeout.</value>
        public uint User4_Timeout
        {
            get { return (uint)GetValue(_aliasUser4Timeout); }
            set { SetValueNoTrackUndo(value, _aliasUser4Timeout); }
        }

        /// <summary>
        /// Gets or sets the user4_ role.
        /// </summary>
        /// <value>The user4_ role.</value>
        public UserRole User4_Role
        {
            get { return (UserRole)GetValue(_aliasUser4Role); }
            set { SetValueNoTrackUndo(value, _aliasUser4Role); }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return "SecuritySettings";
        }

        /// <summary>
        /// Creates a deep copy of this instance.
        /// </summary>
        public SecuritySettings DeepCopy()
        {
            // This is an XML round trip. Only public read/write members that are not marked
            // XmlIgnore survive. The clone is built through the parameterless constructor first,
            // so ignored members keep that constructor's values.
            var xs = new XmlSerializer(typeof(SecuritySettings));
            SecuritySettings clone;

            using (var ms = new MemoryStream())
            {
                xs.Serialize(ms, this);
                // The stream must be rewound after Serialize. Otherwise Deserialize starts reading
                // at the end and finds no document.
                ms.Position = 0;
                clone = (SecuritySettings)(xs.Deserialize(ms));
            }
            return clone;
        }
    }
}

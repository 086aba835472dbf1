using Meldanix.Common.Core;

namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// Default implementation of the INewUserProperties interface.
    /// </summary>
    public class NewUserPropertiesDefault : INewUserProperties
    {
        #region INewUserProperties implementation.
        /// <summary>
        /// Type of user (UserType.User or UserType.UserGroup).
        /// Required.
        /// </summary>
        public Meldanix.UserType UserType { get; set; }

        /// <summary>
        /// Name the name of the user or user group.
        /// Required.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// Password (or unused if user is a user group).
        /// Required if user type is UserType.User.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The ID of the institution this user should be a mamber of.
        /// May be null if InstitutionLevel system property is UserInstitution or Level0.
        /// </summary>
        public long? InstitutionID { get; set; }

        /// <summary>
        /// The user's real name, or null.
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// The user's email address, or null.
        /// </summary>
        /// <remarks>OBESpecification</remarks>
        public string EmailAddress { get; set; }

        /// <summary>
        /// The user's automatic file rack display number, or null.
        /// </summary>
        public long? AutoDisplayNumber { get; set; }

        /// <summary>
        /// The user's generic user code, or null.
        /// </summary>
        public string UserCode { get; set; }

        /// <summary>
        /// The user's generic security ID, or null.
        /// </summary>
        public string SecurityID { get; set; }

        /// <summary>
        /// The primary user group ID, or null.
        /// </summary>
        public long? PrimaryUserGroupID { get; set; }

        /// <summary>
        /// The ID of an existing user whose properties this user should be based on, or 0.
        /// </summary>
        public long TemplateUserID { get; set; }

        /// <summary>
        /// The AES-encrypted password value for this user.
        /// </summary>
        public string HashedPassword { get; set; }

        /// <summary>
        /// The 64 bit GUID that the server uses to decrypt hashed passwords.
        /// </summary>
        /// <remarks>Added to support SHA512/AES algorithm</remarks>
        public long HashedPasswordUniqueID { get; set; }

        /// <summary>
        /// Gets or sets the password encryption algorithm.
        /// </summary>
        /// <value>
        /// The password encryption algorithm.
        /// </value>
        public PasswordEncryptionAlgorithm HashedPasswordEncryptionAlgorithm { get; set; }

        /// <summary>
        /// Backing field for NamedLicenses; it stays null until the getter first reads it, so a new
        /// instance allocates no set.
        /// </summary>
        private System.Collections.Generic.HashSet<User.NamedLicense> _namedlicenses = null;
        /// <summary>
        /// Gets or sets a hashset of enabled named licenses
        /// </summary>
        public System.Collections.Generic.HashSet<User.NamedLicense> NamedLicenses
        {
            // The getter never returns null: on first read it creates an empty set and keeps it,
            // so later reads return that same instance.
            get
            { 
                if(_namedlicenses == null)
                {
                    _namedlicenses = new System.Collections.Generic.HashSet<User.NamedLicense>();
                }
                return _namedlicenses; 
            }
            set
            {
                // A null assignment is ignored and the current set is kept, so a caller can't make
                // the getter return null by assigning null.
                if(value != null)
                {
                    _namedlicenses = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="username">The username for this user.</param>
        /// <param name="password">The password for this user.</param>
        /// <param name="institutionID">The ID of the institution this user should be assigned to.</param>
        public NewUserPropertiesDefault(string username, string password, long institutionID)
            : this(username, password)
        {
            // Runs after the two-argument constructor, so the type, template ID, username and
            // password are already set by the time the institution is assigned.
            InstitutionID = institutionID;
        }

        /// <summary>
        /// Constructor to be used at the Institution Level 0 or user institution level.
        /// </summary>
        /// <param name="username">The username for this user.</param>
        /// <param name="password">The password for this user.</param>
        public NewUserPropertiesDefault(string username, string password)
        {
            // Both password constructors create a plain user, never a user group, with
            // TemplateUserID 0, which means no template user.
            UserType = UserType.User;
            TemplateUserID = 0;
            Username = username;
            Password = password;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="username">The username for this user.</param>
        /// <param name="hashedPassword">The AES-encrypted password value for this user.</param>
        /// <param name="hashedPasswordUniqueID">The 64 bit GUID that the server uses to decrypt hashed passwords.</param>
        /// <param name="hashedPasswordEncryptionAlgorithm">The password encryption algorithm.</param>
        public NewUserPropertiesDefault(string username, string hashedPassword, long hashedPasswordUniqueID, Meldanix.Common.Core.PasswordEncryptionAlgorithm hashedPasswordEncryptionAlgorithm)
        {
            // This constructor sets the hashed password, its unique ID and the algorithm but not
            // Password, which stays null.
            UserType = UserType.User;
            TemplateUserID = 0;
            Username = username;
            HashedPassword = hashedPassword;
            HashedPasswordUniqueID = hashedPasswordUniqueID;
            HashedPasswordEncryptionAlgorithm = hashedPasswordEncryptionAlgorithm;
        }

        /// <summary>
        /// Configures the user to be the first user of an institution created on first login.
        /// </summary>
        public bool AutoCreatedOnFirstLogin { get; set; }

        /// <summary>
        /// Throw an exception instead of using another server to create a user when its license is unavailable
        /// </summary>
        public bool CancelCreationOnNamedLicenseUnavailable { get; set; }
    }
}

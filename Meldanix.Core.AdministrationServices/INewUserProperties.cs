using Meldanix.Common.Core;

namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// Input for creating a user through IAdministrationService. The plain Password is used by
    /// CreateUser, while HashedPassword, HashedPasswordUniqueID and
    /// HashedPasswordEncryptionAlgorithm belong together and are meant for
    /// CreateUserUsingAlreadyHashedPassword after HashAndValidateUserPassword has run. Username
    /// must be unique within InstitutionID. The nullable members may be left unset. TemplateUserID
    /// is not nullable, so "no template" is expressed as User.InvalidUserId rather than null. If
    /// CancelCreationOnNamedLicenseUnavailable is true, a missing licence in NamedLicenses stops
    /// the whole creation.
    /// </summary>
    public interface INewUserProperties
    {
        /// <summary>
        /// The <see cref="Meldanix.UserType"/> of the added user.
        /// </summary>
        Meldanix.UserType UserType { get; set; }

        /// <summary>
        /// If true, a user is NOT created if specific named licensing fails.
        /// </summary>
        /// <value>
        /// True if the user creation should fail when named licensing fails.
        /// </value>
        bool CancelCreationOnNamedLicenseUnavailable { get; set; }

        /// <summary>
        /// The specific named licenses that should be assigned to the created user.
        /// </summary>
        System.Collections.Generic.HashSet<User.NamedLicense> NamedLicenses { get; set; }

        /// <summary>
        /// The OnBase username of the added user. Must be unique per institution.
        /// </summary>
        string Username { get; set; }

        /// <summary>
        /// The password to set on the user account to be created.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// The password hash to set on the user account to be created.
        /// </summary>
        string HashedPassword { get; set; }

        /// <summary>
        /// The unique ID of the random salt generated for the user password hash.
        /// </summary>
        long HashedPasswordUniqueID { get; set; }

        /// <summary>
        /// The hashing algorithm used to hash the user password.
        /// </summary>
        PasswordEncryptionAlgorithm HashedPasswordEncryptionAlgorithm { get; set; }

        /// <summary>
        /// The institution that the user is to be added to.
        /// </summary>
        System.Nullable<long> InstitutionID { get; set; }

        /// <summary>
        /// The real name of the added user.
        /// </summary>
        string RealName { get; set; }

        /// <summary>
        /// The email address of the added user.
        /// </summary>
        string EmailAddress { get; set; }

        /// <summary>
        /// The auto display number of the added user.
        /// </summary>
        System.Nullable<long> AutoDisplayNumber { get; set; }

        /// <summary>
        /// The user code of the added user.
        /// </summary>
        string UserCode { get; set; }

        /// <summary>
        /// The security ID of the added user.
        /// </summary>
        string SecurityID { get; set; }

        /// <summary>
        /// The ID of the primary user group that the user is to be added to.
        /// </summary>
        System.Nullable<long> PrimaryUserGroupID { get; set; }

        /// <summary>
        /// The user ID of the template user that is to be used for the properties of the user being added.
        /// When set to <see cref="User.InvalidUserId"/> no template user will be used.
        /// </summary>
        long TemplateUserID { get; set; }
    }
}

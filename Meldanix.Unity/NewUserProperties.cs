namespace Meldanix.Unity
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Container for properties of a "New" <see cref="User"/> to be created with <see cref="UserAdministration"/>,
    /// via <see cref="UserAdministration.CreateNewUserProperties(string, string)"/>.
    /// </summary>
    public sealed class NewUserProperties
    {
        /// <summary>
        /// Whether or not a named client license is optionally assigned to the new user.
        /// This is optionally assigned, so if the named license can't be assigned silently nothing
        /// happens. This includes user and user groups with insufficient security privileges,
        /// where security is based on user and user group settings (as opposed to security keywords).
        /// Default is false. Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/>
        /// to false to check for silent failures in response, i.e. if the user set the
        /// owning group license without the license required to do so, or if the named license
        /// was not available.
        /// </summary>
        public bool AssignNamedClientLicense { get; set; }

        /// <summary>
        /// Whether or not a named workflow license is optionally assigned to the new user.
        /// This is optionally assigned, so if the named license can't be assigned silently nothing
        /// happens. This includes user and user groups with insufficient security privileges,
        /// where security is based on user and user group settings (as opposed to security keywords).
        /// Default is false. Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/>
        /// to false to check for silent failures in response, i.e. if the user set the
        /// owning group license without the license required to do so, or if the named license
        /// was not available.
        /// </summary>
        public bool AssignNamedWorkflowLicense { get; set; }

        /// <summary>
        /// Whether or not a named workview license is optionally assigned to the new user.
        /// This is optionally assigned, so if the named license can't be assigned silently nothing
        /// happens. This includes user and user groups with insufficient security privileges,
        /// where security is based on user and user group settings (as opposed to security keywords).
        /// Default is false. Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/>
        /// to false to check for silent failures in response, i.e. if the user set the
        /// owning group license without the license required to do so, or if the named license
        /// was not available.
        /// </summary>
        public bool AssignNamedWorkviewLicense { get; set; }

        /// <summary>
        /// Ignored.
        /// </summary>
        [Obsolete("AutoDisplayNum does not work and is no longer supported. There is no replacement.")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public long? AutoDisplayNum { get; set; }

        /// <summary>
        /// Email address of the user.
        ///
        /// Default is null which means no email address is assigned.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// The primary <see cref="UserGroup"/> associated with the new user.
        /// Default is null.
        /// </summary>
        public UserGroup PrimaryUserGroup { get; set; }

        /// <summary>
        /// Name of the user.
        ///
        /// Default is null.
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// Template new users should be based off of. Only user rights (security privileges
        /// and found in the Administrative Tools->User's Group). Users cannot be copied
        /// from/to a FilterUserGroup per original specifications of filter user groups.
        /// </summary>
        public User TemplateUser { get; set; }

        /// <summary>
        /// Whether or not exception will be thrown when a named license can not be applied
        /// for whatever reason. Generally the causes of this will be:
        /// <list type="bullet">
        ///     <item>there exist secondary named license constraints in the personal configuration of the client that uses this API</item>
        ///     <item>the license to be applied will have an exceeded quantity</item>
        ///     <item>the license is not enabled for the group or user intended</item>
        ///     <item>it is not enabled for the license to be available in the application</item>
        ///     <item>user administration is simply lacking at least one permission necessary to grant such a license</item>
        /// </list>
        /// </summary>
        public bool ThrowExceptionOnNamedLicenseNotAvailable { get; set; }

        /// <summary>
        /// A collection of <see cref="UserGroup"/>s that the new User will be assigned to.
        /// Default is empty collection.
        /// </summary>
        public IEnumerable<UserGroup> UserGroups { get; set; }

        /// <summary>
        /// Get-only, so the password is fixed by the factory method that builds this object.
        /// </summary>
        internal string Password { get; }

        internal string UserName { get; }

        /// <summary>
        /// Only the two CreateNewUserProperties overloads without a password set this, and they
        /// pair it with an empty password.
        /// </summary>
        internal bool IntegratedSecurityLogonOnly { get; set; }

        /// <summary>
        /// The password overloads of CreateNewUserProperties reject a null name and password; the
        /// integrated-security overloads pass the name through unchecked, and CreateUser then
        /// rejects a null or empty name.
        /// </summary>
        internal NewUserProperties(string userName, string password)
        {
            UserName = userName;
            Password = password;
            // Starts UserGroups as an empty list rather than null, so an unchanged instance adds
            // the new user to no groups.
            UserGroups = new UserGroupList();
        }

        internal NewUserProperties(string userName, string password, User templateUser) : this(userName, password)
        {
            // TemplateUser may be null here; the public setter can also change it later.
            TemplateUser = templateUser;
        }
    }
}

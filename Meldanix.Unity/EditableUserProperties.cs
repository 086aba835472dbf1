namespace Meldanix.Unity
{
    using System;

    /// <summary>
    /// Container for properties that may be changed on <see cref="User"/> by the
    /// <see cref="UserAdministration"/> object.
    /// Instances are created with <see cref="UserAdministration.CreateEditableUserProperties"/>.
    ///
    /// Properties which are assigned values which are identical to the current properties of
    /// this object are not changed on update.
    /// </summary>
    public sealed class EditableUserProperties
    {
        /// <summary>
        /// A new email address.
        /// 
        /// Editable Security Credentials.
        /// </summary>
        public string EmailAddress { get; set; }

        /// <summary>
        /// Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/> to false to check
        /// for silent failures in response, i.e. if the user set the owning group license
        /// without the license required to do so, or if the named license was not available.
        /// 
        /// Editable Security Credentials, Use caution when assigning named license
        /// privileges.
        /// </summary>
        public Boolean? NamedClientLicense { get; set; }

        /// <summary>
        /// Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/> to false to check
        /// for silent failures in response, i.e. if the user set the owning group license
        /// without the license required to do so, or if the named license was not available.
        /// 
        /// Editable Security Credentials, Use caution when assigning named license
        /// privileges.
        /// </summary>
        public Boolean? NamedWorkflowLicense { get; set; }

        /// <summary>
        /// Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/> to false to check
        /// for silent failures in response, i.e. if the user set the owning group license
        /// without the license required to do so, or if the named license was not available.
        /// 
        /// Editable Security Credentials, Use caution when assigning named license
        /// privileges.
        /// </summary>
        public Boolean? NamedWorkviewLicense { get; set; }

        /// <summary>
        /// The new password.
        /// 
        /// If an empty password is provided, the user will be
        /// assigned the "No Password" status meaning they can login with any or no password. 
        /// Additionally, a user assigned with this status will not experience conditions
        /// that would change their password, enable their account, or require secondary
        /// authentication, even if they were configured as such, at login.
        /// Editable Security Credentials.
        /// </summary>
        public String Password { get; set; }

        /// <summary>
        /// Changes whether the user will always be required to change their password before
        /// logging in.
        /// 
        /// If the user is currently configured with an empty password, if
        /// changes are saved, a random password will be assigned that must then be changed
        /// at their next login. Editable Security Credentials.
        /// </summary>
        public Boolean ChangePasswordAtLogin { get; set; }

        /// <summary>
        /// The new primary <see cref="UserGroup"/> of the user.
        /// May not be set together with <see cref="RemovePrimaryUserGroup"/>.
        /// 
        /// Group membership is changed
        /// per <see cref="UserAdministration.AddUserToGroups(User, System.Collections.Generic.IEnumerable{UserGroup})"/>
        /// or <see cref="UserAdministration.RemoveUserFromGroups(User, System.Collections.Generic.IEnumerable{UserGroup})"/>.
        /// 
        /// Editable Security Credentials.
        /// </summary>
        public UserGroup PrimaryUserGroup { get; set; }

        /// <summary>
        /// A new name for the owner of the user account.
        /// </summary>
        public string RealName { get; set; }

        /// <summary>
        /// Whether or not the current primary user group will be removed from the user.
        /// 
        /// Editable Security Credentials.
        /// </summary>
        public Boolean RemovePrimaryUserGroup { get; set; }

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
        public Boolean ThrowExceptionOnNamedLicenseNotAvailable { get; set; }

        /// <summary>
        /// A new user name.
        /// 
        /// Note that any failure to update any named licensing status, the <see cref="UserAdministration"/> will update the
        /// named licensing status of the user instance.
        /// 
        /// Be sure to leave <see cref="ThrowExceptionOnNamedLicenseNotAvailable"/> to false to check
        /// for silent failures in response, i.e. if the user set the owning group license
        /// without the license required to do so, or if the named license was not available.
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// Null and false defaults mean "leave unchanged", since ChangeUserProperties copies only
        /// the fields it finds set or different.
        /// </summary>
        internal EditableUserProperties()
        {
            ChangePasswordAtLogin = false;
            // Null license flags are passed through to the update and mean no change to that
            // license; true or false requests a change.
            NamedClientLicense = null;
            NamedWorkflowLicense = null;
            NamedWorkviewLicense = null;
            // Null leaves the password alone, while an empty string sets the "No Password" status
            // described on Password.
            Password = null;
            // PrimaryUserGroup null together with RemovePrimaryUserGroup false leaves the primary
            // group as it is; setting both is rejected on update.
            PrimaryUserGroup = null;
            RealName = null;
            RemovePrimaryUserGroup = false;
            // False means a license the server cannot grant fails silently, and the caller must
            // read the refreshed user to see what was applied.
            ThrowExceptionOnNamedLicenseNotAvailable = false;
            // Null here does not mean "keep the name": ChangeUserProperties compares it with the
            // current name, and a null value is then sent as the new name.
            UserName = null;
        }
    }
}

namespace Meldanix.Unity
{
    using System;
    using System.Collections.Generic;


    /// <summary>
    /// A unity object for working with a library of Users and UserGroups,
    /// including the creation of Users, against an instance of Unity.
    /// </summary>
    public sealed class UserAdministration : UnityObject
    {
        /// <summary>
        /// The numbers are fixed explicitly, so the order of members can change without altering
        /// their values.
        /// </summary>
        internal enum LicenseToggle
        {
            Assign = 0,
            Remove = 1
        }

        /// <summary>
        /// The values are fixed explicitly; keep them stable so each number keeps meaning the same
        /// license.
        /// </summary>
        internal enum NamedUserLicense
        {
            NamedUser = 0,
            NamedWorkflowUser = 1,
            NamedWorkViewUser = 2
        }

        private UserGroupList _userGroupList;
        private UserList _userList;

        /// <summary>
        /// Created lazily on first use and then reused, so every caller sees the same list
        /// instance.
        /// </summary>
        internal UserGroupList UserGroupList => _userGroupList ?? (_userGroupList = new UserGroupListImplementation(Application));

        /// <summary>
        /// This is the same cached list that DeleteUser removes users from, so GetUsers reflects
        /// deletions made through this object.
        /// </summary>
        internal UserList UserList => _userList ?? (_userList = new UserListImplementation(Application));

        internal UserAdministration(Application app) : base(app)
        {
        }

        /// <summary>
        /// <para>
        /// Adds Security Keyword to User instance. This is an "super set" operation, where it will only add to a
        /// possibly existing significant keyword list rather than replace. Existing Security
        /// Keywords associated with the User will propagate changes to security when User changes are
        /// saved. Administrator should be sure any existing IKeywordType exist in the system
        /// per the Security Keywords desired to be applied.
        /// Security Keywords are a Server-side security feature, see the OnBase documentation
        /// of respective version for more details.
        /// </para>
        /// <para>
        /// In the event the object is invalid or already has the
        /// Security Keyword applied, this method will throw an exception. A blank
        /// <see cref="Keyword"/> is not accepted.
        /// </para>
        /// </summary>
        /// <param name="user">Storage User instantiation</param>
        /// <param name="keyword">Security Keyword to be added.</param>
        /// <param name="keywordOperator">The Security Keyword Operator that describes what access operation is granted to the input Security Keyword.</param>
        public void AddSecurityKeyword(User user, Keyword keyword, SecurityKeywordOperator keywordOperator)
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keyword));
            }

            // A blank keyword is only allowed through AddUsernameSecurityKeyword, which adds it
            // with isUsername set to true.
            if (keyword.IsBlank)
            {
                throw ArgumentExceptions.Custom(nameof(keyword), "Security Keywords may not be blank");
            }

            AddSecurityKeyword(user, keyword, keywordOperator, false);
        }

        /// <summary>
        /// <para>
        /// Adds Security Keyword to UserGroup instance. This is an "super set" operation, where it will only add to a
        /// possibly existing significant keyword list rather than replace. Existing Security
        /// Keywords associated with the UserGroup will propagate changes to security when changes are
        /// saved. Administrator should be sure any existing IKeywordType exist in the system
        /// per the Security Keywords desired to be applied.
        /// Security Keywords are a Server-side security feature, see the OnBase documentation
        /// of respective version for more details.
        /// </para>
        /// <para>
        /// In the event the object is invalid or already has the
        /// Security Keyword applied, this method will throw an exception. A blank
        /// <see cref="Keyword"/> is not accepted.
        /// </para>
        /// </summary>
        /// <param name="userGroup">UserGroup instantiation</param>
        /// <param name="keyword">Security Keyword to be added.</param>
        /// <param name="keywordOperator">The Security Keyword Operator that describes what access operation is granted to the input Security Keyword.</param>
        public void AddSecurityKeyword(UserGroup userGroup, Keyword keyword, SecurityKeywordOperator keywordOperator)
        {
            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keyword));
            }

            // A blank keyword is only allowed through AddUsernameSecurityKeyword, which adds it
            // with isUsername set to true.
            if (keyword.IsBlank)
            {
                throw ArgumentExceptions.Custom(nameof(keyword), "Security Keywords may not be blank");
            }

            AddSecurityKeyword(userGroup, keyword, keywordOperator, false);
        }

        /// <summary>
        /// <para>
        /// Adds a username Security Keyword to User instance. This is an "super set" operation, where it will only add to a
        /// possibly existing significant keyword list rather than replace.
        /// Security Keywords are a Server-side security feature, see the OnBase documentation of
        /// respective version for more details.
        /// </para>
        /// <para>
        /// This is similar to the operation performed by <see cref="AddSecurityKeyword(User, Keyword, SecurityKeywordOperator)"/>,
        /// except a blank keyword of the given alphanumeric Keyword Type is added as a username Security Keyword.
        /// </para>
        /// </summary>
        /// <param name="user">User instantiation</param>
        /// <param name="keywordType">Keyword Type of an alpha numeric keyword.</param>
        /// <param name="keywordOperator">The Security Keyword Operator that describes what access operation is granted to the input Security Keyword.</param>
        public void AddUsernameSecurityKeyword(User user, KeywordType keywordType, SecurityKeywordOperator keywordOperator)
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywordType));
            }

            // Username security keywords must be alphanumeric; other data types are rejected
            // before any blank keyword is created.
            if (keywordType.DataType != KeywordDataType.AlphaNumeric)
            {
                throw ArgumentExceptions.Custom(nameof(keywordType), "Username Security Keyword must be Alphanumeric");
            }

            // The blank keyword together with isUsername true marks this as a username keyword
            // rather than a fixed value.
            AddSecurityKeyword(user, keywordType.CreateBlankKeyword(), keywordOperator, true);
        }

        /// <summary>
        /// <para>
        /// Adds a username Security Keyword to UserGroup instance. This is an "super set" operation, where it will only add to a
        /// possibly existing significant keyword list rather than replace.
        /// Security Keywords are a Server-side security feature, see the OnBase documentation of respective
        /// version for more details.
        /// </para>
        /// <para>
        /// This is similar to the operation performed by <see cref="AddSecurityKeyword(UserGroup, Keyword, SecurityKeywordOperator)"/>,
        /// except a blank keyword of the given alphanumeric Keyword Type is added as a username Security Keyword.
        /// </para>
        /// </summary>
        /// <param name="userGroup">UserGroup instantiation</param>
        /// <param name="keywordType">Keyword Type of an alpha numeric keyword.</param>
        /// <param name="keywordOperator">The Security Keyword Operator that describes what access operation is granted to the input Security Keyword.</param>
        public void AddUsernameSecurityKeyword(UserGroup userGroup, KeywordType keywordType, SecurityKeywordOperator keywordOperator)
        {
            if (keywordType == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keywordType));
            }

            // Username security keywords must be alphanumeric; other data types are rejected
            // before any blank keyword is created.
            if (keywordType.DataType != KeywordDataType.AlphaNumeric)
            {
                throw ArgumentExceptions.Custom(nameof(keywordType), "Username Security Keyword must be Alphanumeric");
            }

            // The blank keyword together with isUsername true marks this as a username keyword
            // rather than a fixed value.
            AddSecurityKeyword(userGroup, keywordType.CreateBlankKeyword(), keywordOperator, true);
        }

        /// <summary>
        /// Add a user to the given user groups to enable that user with all of the user group roles/privileges.
        /// </summary>
        /// <param name="user">The user to apply the user groups to.</param>
        /// <param name="userGroups">the user groups to be applied to the given user.</param>
        public void AddUserToGroups(User user, IEnumerable<UserGroup> userGroups)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }
            if (userGroups == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userGroups));
            }
            // An empty userGroups is passed through unchanged; only a null one is rejected.
            this.Application.CoreContext.AdministrationServiceAccess.AddUserToGroups(user.ID, userGroups);
        }

        /// <summary>
        /// Changes the properties of the given user as described by the
        /// <see cref="EditableUserProperties"/>, and updates the user instance afterwards.
        /// </summary>
        /// <param name="user">a User to change</param>
        /// <param name="editableUserProperties">A description of the properties to change</param>
        public void ChangeUserProperties(User user, EditableUserProperties editableUserProperties)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            if (editableUserProperties == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(editableUserProperties));
            }

            // Starts from the default struct, so any field left unset stays at its default and is
            // not sent as a change.
            var userMetaData = default(User.UpdateUserProperties);
            // Email is sent only when it is set and differs from the current value. This calls
            // Equals on user.EmailAddress, so it relies on that value being non-null.
            if (editableUserProperties.EmailAddress != null && !user.EmailAddress.Equals(editableUserProperties.EmailAddress))
            {
                userMetaData.EmailAddress = editableUserProperties.EmailAddress;
            }

            // Real name follows the same rule: sent only when set and different, and it relies on
            // user.RealName being non-null.
            if (editableUserProperties.RealName != null && !user.RealName.Equals(editableUserProperties.RealName))
            {
                userMetaData.RealName = editableUserProperties.RealName;
            }

            // A change of letter case alone is not sent, because the comparison ignores case. A
            // null UserName is always unequal here, so it is copied into the update.
            if (!user.Name.Equals(editableUserProperties.UserName, StringComparison.InvariantCultureIgnoreCase))
            {
                userMetaData.UserName = editableUserProperties.UserName;
            }

            userMetaData.PrimaryUserGroup = editableUserProperties.PrimaryUserGroup;
            userMetaData.RemovePrimaryUserGroup = editableUserProperties.RemovePrimaryUserGroup;

            // Setting and removing the primary group at once is contradictory, so this is rejected
            // before any server call is made.
            if (userMetaData.RemovePrimaryUserGroup && userMetaData.PrimaryUserGroup != null)
            {
                throw ArgumentExceptions.Custom(nameof(editableUserProperties.PrimaryUserGroup), "Cannot set and remove PrimaryUserGroup in the same update.");
            }

            // Password and ChangePasswordAtLogin are copied without comparison; a null password
            // leaves it unchanged.
            userMetaData.Password = editableUserProperties.Password;
            userMetaData.ChangePasswordAtLogin = editableUserProperties.ChangePasswordAtLogin;

            userMetaData.NamedClientLicense = editableUserProperties.NamedClientLicense;
            userMetaData.NamedWorkflowLicense = editableUserProperties.NamedWorkflowLicense;
            userMetaData.NamedWorkViewLicense = editableUserProperties.NamedWorkviewLicense;
            userMetaData.ThrowExceptionOnNamedLicenseNotAvailable = editableUserProperties.ThrowExceptionOnNamedLicenseNotAvailable;

            var administrationProxy = Application.CoreContext.AdministrationServiceAccess;

            User.UpdatedUserMetaData updatedUserInfo;
            try
            {
                // If this call throws, the user instance is left untouched unless the license case
                // below applies.
                updatedUserInfo = administrationProxy.ChangeUserProperty(user.ID, userMetaData);
            }
            catch (NamedLicenseNotAvailableException)
            {
                // Refreshes the local user only when the caller asked for the exception, so its
                // names and license flags match the server. The exception is rethrown either way.
                if (editableUserProperties.ThrowExceptionOnNamedLicenseNotAvailable)
                {
                    // GetUser is called with null as its second argument; when it returns null the
                    // local user is left as it was.
                    var dummyUser = administrationProxy.GetUser(user.ID, null);
                    if (dummyUser != null)
                    {
                        user.Name = dummyUser.Name;
                        user.DisplayName = dummyUser.DisplayName;
                        user.EmailAddress = dummyUser.EmailAddress;
                        user.RealName = dummyUser.RealName;
                        user.NamedClientLicense = dummyUser.NamedClientLicense;
                        user.NamedWorkflowLicense = dummyUser.NamedWorkflowLicense;
                        user.NamedWorkViewLicense = dummyUser.NamedWorkViewLicense;
                        user.LicensesRetrieved = dummyUser.LicensesRetrieved;
                    }
                }

                // A bare throw keeps the original stack trace of the license exception.
                throw;
            }

            // The server's reply wins for name and display name, but only when it returns
            // non-empty values.
            if (!string.IsNullOrEmpty(updatedUserInfo.Username))
            {
                user.Name = updatedUserInfo.Username;
            }

            if (!string.IsNullOrEmpty(updatedUserInfo.DisplayName))
            {
                user.DisplayName = updatedUserInfo.DisplayName;
            }

            // A license flag is applied only when the server reports it, so the local flag
            // reflects what was actually granted rather than what was requested.
            if (updatedUserInfo.NamedClient.HasValue)
            {
                user.NamedClientLicense = updatedUserInfo.NamedClient.Value;
            }

            if (updatedUserInfo.NamedWorkflow.HasValue)
            {
                user.NamedWorkflowLicense = updatedUserInfo.NamedWorkflow.Value;
            }

            if (updatedUserInfo.NamedWorkView.HasValue)
            {
                user.NamedWorkViewLicense = updatedUserInfo.NamedWorkView.Value;
            }

            // Email and real name are copied from the request rather than the reply, whenever they
            // were set, even if no change was sent.
            if (editableUserProperties.EmailAddress != null)
            {
                user.EmailAddress = editableUserProperties.EmailAddress;
            }

            if (editableUserProperties.RealName != null)
            {
                user.RealName = editableUserProperties.RealName;
            }
        }

        /// <summary>
        /// Returns an instance of <see cref="EditableUserProperties"/>.
        /// </summary>
        /// <returns></returns>
        public EditableUserProperties CreateEditableUserProperties()
        {
            return new EditableUserProperties();
        }

        /// <summary>
        /// Creates a NewUserGroupProperty object so that properties of the new UserGroup can be configured.
        /// NewUserGroupProperties, once configured, can be used to call <see cref="CreateUserGroup(NewUserGroupProperties)"/>.
        /// </summary>
        /// <param name="existingUserGroup">The UserGroup from which to copy properties from.</param>
        /// <param name="userGroupName">The Name of the New User Group.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public NewUserGroupProperties CreateNewUserGroupProperties(UserGroup existingUserGroup, string userGroupName)
        {
            if (existingUserGroup == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(existingUserGroup));
            }

            // An empty group name is rejected here as well as in CreateUserGroup.
            if (string.IsNullOrEmpty(userGroupName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(userGroupName), userGroupName);
            }

            return new NewUserGroupProperties(existingUserGroup, userGroupName);
        }

        /// <summary>
        /// Creates a <see cref="NewUserProperties"/> object so that properties of the new User can be configured.
        /// <see cref="NewUserProperties"/>, once configured, can be used to call <see cref="CreateUser(NewUserProperties)"/>. 
        /// </summary>
        /// <param name="userName">User, User Identity, User Account, or login name, aka the user name.</param>
        /// <param name="password">The password of the new user. An empty password
        /// assigns a "No Password Required" status for the password
        /// mechanism of the User Account, and will cause the User to login with whatever
        /// password they provide at login.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public NewUserProperties CreateNewUserProperties(string userName, string password)
        {
            // Null is rejected, but an empty name is accepted here and only rejected later by
            // CreateUser.
            if (userName == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userName));
            }

            // An empty password is allowed here and means "No Password Required".
            if (password == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(password));
            }

            return new NewUserProperties(userName, password);
        }

        /// <summary>
        /// Creates a <see cref="NewUserProperties"/> object so that properties of the new User can be configured.
        /// <see cref="NewUserProperties"/>, once configured, can be used to call <see cref="CreateUser(NewUserProperties)"/>. 
        /// </summary>
        /// <param name="userName">User, User Identity, User Account, or login name, aka the user name.</param>
        /// <param name="password">The password of the new user. An empty password
        /// assigns a "No Password Required" status for the password
        /// mechanism of the User Account, and will cause the User to login with whatever
        /// password they provide at login.</param>
        /// <param name="template">See notes in <see cref="NewUserProperties"/> with respect to its scopes.
        /// 
        /// Template new users should be based off of. Only user rights (Security Privileges
        /// and found in the Administrative Tools->User's Group). Users cannot be copied
        /// from/to a FilterUserGroup per the original specifications of FilterUserGroups.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public NewUserProperties CreateNewUserProperties(string userName, string password, User template)
        {
            if (userName == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userName));
            }

            if (password == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(password));
            }

            return new NewUserProperties(userName, password, template);
        }

        /// <summary>
        /// Creates a <see cref="NewUserProperties"/> object so that properties of the new User can be configured.
        /// <see cref="NewUserProperties"/>, once configured, can be used to call <see cref="CreateUser(NewUserProperties)"/>.
        ///
        /// Creates a User that logs on with integrated security only.
        /// </summary>
        /// <param name="userName">User, User Identity, User Account, or login name, aka the user name.</param>
        /// <returns></returns>
        public NewUserProperties CreateNewUserProperties(string userName)
        {
            // The name is not checked here; CreateUser rejects a null or empty name.
            return new NewUserProperties(userName, string.Empty)
            {
                IntegratedSecurityLogonOnly = true
            };
        }

        /// <summary>
        /// Creates a <see cref="NewUserProperties"/> object so that properties of the new User can be configured.
        /// <see cref="NewUserProperties"/>, once configured, can be used to call <see cref="CreateUser(NewUserProperties)"/>.
        ///
        /// Creates a User that logs on with integrated security only.
        /// </summary>
        /// <param name="userName">User, User Identity, User Account, or login name, aka the user name.</param>
        /// <param name="template">See notes in <see cref="NewUserProperties"/> with respect to its scopes.
        /// 
        /// Template new users should be based off of. Only user rights (Security Privileges
        /// and found in the Administrative Tools->User's Group). Users cannot be copied
        /// from/to a FilterUserGroup per the original specifications of FilterUserGroups.</param>
        /// <returns></returns>
        public NewUserProperties CreateNewUserProperties(string userName, User template)
        {
            // A null template is accepted here as well as a missing name check; CreateUser catches
            // an empty name.
            return new NewUserProperties(userName, string.Empty, template)
            {
                IntegratedSecurityLogonOnly = true
            };
        }

        /// <summary>
        /// Creates a new User from an instance of <see cref="NewUserProperties"/>.
        /// </summary>
        /// <param name="newUserProperties">The container for the properties of the <see cref="User"/> to be created.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public User CreateUser(NewUserProperties newUserProperties)
        {
            if (newUserProperties == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(newUserProperties));
            }

            // Catches an empty name from the integrated-security overloads, which do no checking
            // of their own.
            if (string.IsNullOrEmpty(newUserProperties.UserName))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(newUserProperties), nameof(newUserProperties.UserName), newUserProperties.UserName);
            }

            return this.Application.CoreContext.AdministrationServiceAccess.CreateUser(newUserProperties);
        }

        /// <summary>
        /// Creates a new UserGroup based upon an existing <see cref="NewUserGroupProperties"/> instance.
        /// </summary>
        /// <param name="newUserGroupProperties">The container for the template <see cref="UserGroup"/> and the name of the new group.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public UserGroup CreateUserGroup(NewUserGroupProperties newUserGroupProperties)
        {
            if (newUserGroupProperties == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(newUserGroupProperties));
            }

            // Checked again because the properties could come from anywhere, though the factory
            // also rejects a null template.
            if (newUserGroupProperties.TemplateUserGroup == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(newUserGroupProperties), nameof(newUserGroupProperties.TemplateUserGroup));
            }

            if (string.IsNullOrEmpty(newUserGroupProperties.Name))
            {
                throw ArgumentExceptions.StringNullOrEmpty(nameof(newUserGroupProperties), nameof(newUserGroupProperties.Name), newUserGroupProperties.Name);
            }

            return this.Application.CoreContext.AdministrationServiceAccess.CopyUserGroup(newUserGroupProperties.TemplateUserGroup.ID, newUserGroupProperties.Name);
        }

        /// <summary>
        /// Deletes the User from the System, and subsequently from the User List.
        /// Invalidating the user instance for current or future operation.
        /// </summary>
        /// <param name="user">an instantiated User from an instance of UserList.</param>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public void DeleteUser(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            // The server delete runs first, so the local list keeps the user if the delete throws.
            this.Application.CoreContext.AdministrationServiceAccess.DeleteUser(user.ID);

            // The cached UserList is built lazily on first access, which may happen here.
            this.UserList.Remove(user);
        }

        /// <summary>
        /// Retrieves the List of <see cref="SecurityKeyword"/>s that have been associated with the
        /// given instance of a User Group.
        /// </summary>
        /// <param name="userGroup">Instantiation of User Group instance from an instance of User Group list.</param>
        /// <returns><see cref="SecurityKeyword"/> list</returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public SecurityKeywordList GetSecurityKeywords(UserGroup userGroup)
        {
            if (userGroup == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userGroup));
            }

            return this.Application.CoreContext.AdministrationServiceAccess.GetSecurityKeywords(SecurityKeywordPrincipal.UserGroup, userGroup.ID);
        }

        /// <summary>
        /// Retrieves the List of <see cref="SecurityKeyword"/>s that have been associated with the
        /// given instance of a User.
        /// </summary>
        /// <param name="user">an instance of User.</param>
        /// <returns><see cref="SecurityKeyword"/> list</returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public SecurityKeywordList GetSecurityKeywords(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            return this.Application.CoreContext.AdministrationServiceAccess.GetSecurityKeywords(SecurityKeywordPrincipal.User, user.ID);
        }

        /// <summary>
        /// Retrieves a list of User Groups from the application.
        /// </summary>
        /// <returns></returns>
        public UserGroupList GetUserGroups()
        {
            return this.UserGroupList;
        }

        /// <summary>
        /// Retrieves a list of Users from the application.
        /// </summary>
        /// <returns></returns>
        public UserList GetUsers()
        {
            return this.UserList;
        }

        /// <summary>
        /// Retrieves a list of Users from a given user group.
        /// </summary>
        /// <param name="usergroup">the user group from which to retrieve users from.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public UserList GetUsers(UserGroup usergroup)
        {
            if (usergroup == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(usergroup));
            }

            return this.Application.CoreContext.AdministrationServiceAccess.GetUsersInGroup(usergroup.ID);
        }

        /// <summary>
        /// Locks a user's account.
        /// </summary>
        /// <param name="user">The user to lock.</param>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public void LockUserAccount(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            this.Application.CoreContext.AdministrationServiceAccess.LockUserAccount(user.ID);
        }

        /// <summary>
        /// Removes an instance of <see cref="SecurityKeyword"/>. This is a "strict subset" operation where it will only
        /// remove the keyword specified if and only if it already exists. Security
        /// Keywords are a Server-side security feature, see the OnBase documentation of respective
        /// version for more details.
        /// </summary>
        /// <param name="securityKeyword">Security Keyword to be removed.</param>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public void RemoveSecurityKeyword(SecurityKeyword securityKeyword)
        {
            if (securityKeyword == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(securityKeyword));
            }

            // The keyword type enum is cast to int before it is passed on.
            this.Application.CoreContext.AdministrationServiceAccess.RemoveSecurityKeyword(securityKeyword.Keyword, (int)securityKeyword.SecurityKeywordType, securityKeyword.SecurityKeywordOperator, securityKeyword.SecurityKeywordPrincipal, securityKeyword.IDOfPrincipal, securityKeyword.IsUsername);
        }
        
        /// <summary>
        /// Removes a user from the given user groups.
        /// </summary>
        /// <param name="user">The user to remove from the user groups.</param>
        /// <param name="userGroups">The user groups the user is to be removed from.</param>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public void RemoveUserFromGroups(User user, IEnumerable<UserGroup> userGroups)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }
            if (userGroups == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userGroups));
            }
            this.Application.CoreContext.AdministrationServiceAccess.RemoveUserFromGroups(user.ID, userGroups);
        }

        /// <summary>
        /// Unlocks a user's account.
        /// </summary>
        /// <param name="user">The user to unlock.</param>
        /// <exception cref="ArgumentException">Thrown when one or more arguments are not valid.</exception>
        public void UnlockUserAccount(User user)
        {
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            this.Application.CoreContext.AdministrationServiceAccess.UnlockUserAccount(user.ID);
        }

        // The common part of each version of AddSecurityKeyword for a user, distilled down as one function.
        private void AddSecurityKeyword(User user, Keyword keyword, SecurityKeywordOperator keywordOperator, Boolean isUsername)
        {
            // The public overloads do not check user, so null is caught here.
            if (user == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(user));
            }

            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keyword));
            }

            this.Application.CoreContext.AdministrationServiceAccess.AddSecurityKeyword(keyword, keywordOperator, SecurityKeywordPrincipal.User, user.ID, isUsername);
        }

        // The common part of each version of AddSecurityKeyword for a user group, distilled down as one function.
        private void AddSecurityKeyword(UserGroup userGroup, Keyword keyword, SecurityKeywordOperator keywordOperator, Boolean isUsername)
        {
            // The public overloads do not check userGroup, so null is caught here.
            if (userGroup == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(userGroup));
            }

            if (keyword == null)
            {
                throw ArgumentExceptions.ObjectNull(nameof(keyword));
            }

            this.Application.CoreContext.AdministrationServiceAccess.AddSecurityKeyword(keyword, keywordOperator, SecurityKeywordPrincipal.UserGroup, userGroup.ID, isUsername);
        }
    }
}

using System.Collections.Generic;
using Meldanix.Common.Core.Keywords;
using Meldanix.Common.Core.Utility;
using Meldanix.Keywords;

namespace Meldanix.Core.AdministrationServices
{
    /// <summary>
    /// Services for creating, managing and updating users and user groups.
    /// </summary>
    public interface IAdministrationService
    {

        /// <summary>
        /// Creates a new OnBase user, with the License specifically named, given to the new User.
        /// The User will be assigned the NamedLicense object if:
        /// 1) It is available in the Instance of OnBase specifically
        /// </summary>
        /// <returns>
        /// The newly created user object
        /// </returns>
        User CreateUser(INewUserProperties newUserProperties,
            out Dictionary<User.NamedLicense, Meldanix.Core.AdministrationServices.Result> namedLicenseResults);

        /// <summary>
        /// Creates a new user that has already hashed their password via <see cref="IAdministrationService.HashAndValidateUserPassword"/>
        /// </summary>
        User CreateUserUsingAlreadyHashedPassword(
            INewUserProperties newUserProperties,
            out Dictionary<User.NamedLicense, Result> namedLicenseResults);

        /// <summary>
        /// Validates the new user password against the Cab, Filesystem and OnBase Database password rules,
        /// hashes the password, and stores the password history according to System Setting values
        /// </summary>
        /// <returns>
        /// If the password is valid, returns the user's hash and a random 31-bit identifier.
        /// Otherwise, returns a list of password hints identifying the rules being broken.
        /// </returns>
        HashingUtility.HashPasswordResults HashAndValidateUserPassword(string userName, string newPassword);

        /// <summary>
        /// Deletes a User from OnBase
        /// </summary>
        /// <param name="user">
        /// The user to be deleted.
        /// </param>
        void DeleteUser(User user);

        /// <summary>
        /// Returns a <see cref="UserList"/> object containing all of the OnBase <see cref="User"/>.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="UserList"/> object.
        /// </returns>
        UserList Users { get; }

        /// <summary>
        /// Returns a <see cref="UserGroupList"/> object containing all of the OnBase <see cref="UserGroup"/>.
        /// </summary>
        /// <returns>
        /// Returns a <see cref="UserGroupList"/> object.
        /// </returns>
        UserGroupList UserGroups { get; }

        /// <summary>
        /// Returns a <see cref="Meldanix.Common.Core.Keywords.KeywordTypeList"/> object containing all of the Keyword Types
        /// allowed for use in a SecurityKeyword rule.
        /// </summary>
        Meldanix.Common.Core.Keywords.KeywordTypeList PossibleSecurityKeywordTypes { get; }

        /// <summary>
        /// Determines if a User Group of a certain name exists
        /// </summary>
        /// <param name="userGroupName">Name of the User Group</param>
        /// <param name="userGroup">Output parameter for if the User Group exists</param>
        /// <returns>True if a User Group of <paramref name="userGroupName"/> exists, otherwise false.</returns>
        bool DoesUserGroupExist(string userGroupName, out UserGroup userGroup);


        /// <summary>
        /// Create a new user group with no security keywords/keyword types, default settings.
        /// </summary>
        /// <param name="userGroupName">
        /// Name of the new User Group
        /// </param>
        /// <returns>
        /// The newly created User Group, with no keyword types or module access.
        /// </returns>
        UserGroup CreateUserGroup(string userGroupName);

        /// <summary>
        /// Create a new user group which inherits properties from the specified <paramref name="templateUserGroup"/>
        /// </summary>
        /// <param name="templateUserGroup">The <see cref="UserGroup"/> used as a template.</param>
        /// <param name="newUserGroupName">Name of the new User Group</param>
        /// <returns>The newly created <see cref="UserGroup"/> inheriting properties from
        /// <paramref name="templateUserGroup"/>.</returns>
        UserGroup CreateUserGroup(UserGroup templateUserGroup, string newUserGroupName);

        /// <summary>
        /// Adds <see cref="User"/> <paramref name="user"/> to the specified <see cref="UserGroup"/> in <paramref name="userGroups"/>.
        /// </summary>
        /// <param name="user">The <see cref="User"/> to be added to the <see cref="UserGroup"/>s in <paramref name="userGroups"/>.</param>
        /// <param name="userGroups">The <see cref="IEnumerable{T}"/> object contains UserGroup.</param>
        /// <returns>The added <see cref="UserGroup"/> contains the <see cref="User"/>.</returns>
        IEnumerable<UserGroup> AddToUserGroups(User user, IEnumerable<UserGroup> userGroups);

        /// <summary>
        /// Removes <see cref="User"/> <paramref name="user"/> from the specified <see cref="UserGroup"/> in <paramref name="userGroups"/>.
        /// </summary>
        /// <param name="user">The <see cref="User"/> to be removed to the <see cref="UserGroup"/>s in
        /// <paramref name="userGroups"/>.</param>
        /// <param name="userGroups">The <see cref="IEnumerable{T}"/> object which contains UserGroup.</param>
        /// <returns>The removed <see cref="UserGroup"/> which no longer has <see cref="User"/>.</returns>
        IEnumerable<UserGroup> RemoveFromUserGroups(User user, IEnumerable<UserGroup> userGroups);

        /// <summary>
        /// Gets the <see cref="SecurityKeyword"/>s for the associate <see cref="User"/> of the given <see cref="SecurityKeywordType"/> <paramref name="type"/>
        /// </summary>
        /// <param name="user"></param>
        /// <param name="type"></param>
        /// <returns>The <see cref="SecurityKeyword"/>s for the associate <see cref="User"/> of the given <see cref="SecurityKeywordType"/>
        /// <paramref name="type"/></returns>
        SecurityKeywordList GetSecurityKeywords(User user, SecurityKeywordType type);

        /// <summary>
        /// Gets the <see cref="SecurityKeyword"/>s for the associate <see cref="UserGroup"/> of the given <see cref="SecurityKeywordType"/> <paramref name="type"/>
        /// </summary>
        /// <param name="userGroup"></param>
        /// <param name="type"></param>
        /// <returns>The <see cref="SecurityKeyword"/>s for the associate <see cref="UserGroup"/> of the given <see cref="SecurityKeywordType"/>
        /// <paramref name="type"/></returns>
        SecurityKeywordList GetSecurityKeywords(UserGroup userGroup, SecurityKeywordType type);


        /// <summary>
        /// Adds the <paramref name="secKey"/> to a user or user group, depending on its <see cref="SecurityKeywordOwnerType"/>.
        /// </summary>
        /// <param name="secKey"></param>
        void AddSecurityKeyword(SecurityKeyword secKey);

        /// <summary>
        ///  Adds security keyword to user with given keyword type and keyword value.
        /// </summary>
        /// <param name="user">The user for which the security is according.</param>
        /// <param name="keyword">The keyword object containing the keyword type and keyword value.</param>
        /// <param name="op">The security keyword operator indicating between keyword value and its key record.</param>
        /// <param name="type">The indication of <see cref="SecurityKeyword"/> type.</param>
        void AddSecurityKeyword(User user, Meldanix.Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type);

        /// <summary>
        ///  Adds a username security keyword to user with given keyword type.
        /// </summary>
        /// <param name="user">The user for which the security is according.</param>
        /// <param name="keywordType">The keyword type.</param>
        /// <param name="op">The security keyword operator indicating between keyword value and its key record.</param>
        /// <param name="type">The indication of <see cref="SecurityKeyword"/> type.</param>
        void AddUsernameSecurityKeyword(User user, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type);

        /// <summary>
        ///  Adds a username security keyword to user group with given keyword type.
        /// </summary>
        /// <param name="userGroup">The user group for which the security is according.</param>
        /// <param name="keywordType">The keyword type.</param>
        /// <param name="op">The security keyword operator indicating between keyword value and its key record.</param>
        /// <param name="type">The indication of <see cref="SecurityKeyword"/> type.</param>
        void AddUsernameSecurityKeyword(UserGroup userGroup, KeywordType keywordType, SecurityKeywordOperator op, SecurityKeywordType type);

        /// <summary>
        /// Adds a list of <see cref="SecurityKeyword"/>s to a user
        /// </summary>
        /// <param name="user"></param>
        /// <param name="secKeyList"></param>
        void ApplySecurityKeywords(User user, SecurityKeywordList secKeyList);

        /// <summary>
        /// Deletes all security keywords for a user of keyword type <paramref name="type"/>.
        /// </summary>
        /// <param name="user">The user from which to delete.</param>
        /// <param name="type">The indication of <see cref="SecurityKeyword"/> type.</param>
        void DeleteSecurityKeywordsForUser(User user, SecurityKeywordType type);

        /// <summary>
        /// Adds security keyword to user group with given keyword type and keyword value.
        /// </summary>
        /// <param name="userGroup">The userGroup for which the security is according.</param>
        /// <param name="keyword">The keyword object containing the keyword type and keyword value.</param>
        /// <param name="op">The security keyword operator indicating between keyword value and its key record.</param>
        /// <param name="type">The indication of <see cref="SecurityKeyword"/> type.</param>
        void AddSecurityKeyword(UserGroup userGroup, Meldanix.Common.Core.Keywords.Keyword keyword, SecurityKeywordOperator op, SecurityKeywordType type);

        /// <summary>
        /// Adds a list of <see cref="SecurityKeyword"/>s to a user group
        /// </summary>
        /// <param name="userGroup"></param>
        /// <param name="secKeyList"></param>
        void ApplySecurityKeywords(UserGroup userGroup, SecurityKeywordList secKeyList);

        /// <summary>
        /// Removes a <see cref="SecurityKeyword"/> from an OnBase user
        /// </summary>
        /// <param name="securityKeyword"></param>
        void RemoveSecurityKeyword(SecurityKeyword securityKeyword);

        /// <summary>
        /// Changes the password for the given <paramref name="user"/>.
        /// </summary>
        /// <returns>
        /// <paramref name="password"/> must be the hashed password.
        /// Otherwise, the exception:
        /// <see cref="AdministrationServiceException.FAILED_PASSWORD_MUST_BE_HASHED_PASSWORD"/> will be thrown.
        /// </returns>
        void ChangePassword(User user, string password);

        /// <summary>
        /// Changes the password for the given <paramref name="user"/>.
        /// </summary>
        /// <returns>
        /// <paramref name="password"/> must be the hashed password.
        /// Otherwise, the exception:
        /// <see cref="AdministrationServiceException.FAILED_PASSWORD_MUST_BE_HASHED_PASSWORD"/> will be thrown.
        ///
        /// If the user's KTs and properties are to be updated, they must be hashed as well.
        /// Otherwise, the exception:
        /// <see cref="AdministrationServiceException.UPDATE_OTHER_USER_PROPERTIES_FAILED_PASSWORD_MUST_BE_HASHED_PASSWORD"/>
        /// will be thrown.
        /// </returns>
        void ChangePassword(User user, string password, string userCode);

        /// <summary>
        /// Finds an OnBase user by specifying both the user code and the institution ID.
        /// </summary>
        /// <param name="userCode">User code.</param>
        /// <param name="institutionID">Institution ID.</param>
        /// <returns>
        /// An OnBase user found by specifying both the user code and the institution ID.
        /// </returns>
        User FindUser(string userCode, long institutionID);

        /// <summary>
        /// Enables the specified OnBase <see cref="User"/>.
        /// </summary>
        /// <param name="user">
        /// The User to be enabled.
        /// </param>
        void EnableUser(User user);

        /// <summary>
        /// Disables the specified OnBase <see cref="User"/>.
        /// </summary>
        /// <param name="user">
        /// The User to be disabled.
        /// </param>
        void DisableUser(User user);

        /// <summary>
        /// Terminates an active user session. Note that this method is non-blocking and does not guarantee the user
        /// session will be terminated in the time the method call returns.
        /// </summary>
        /// <param name="user">User to terminate</param>
        void TerminateActiveSession(User user);

        /// <summary>
        /// Terminates all active user sessions for a given <see cref="UserGroup"/>. Note that this method is
        /// non-blocking and does not guarantee the user sessions will be terminated in the time the method call
        /// returns.
        /// </summary>
        /// <param name="groupOfUsers">User Group in which to terminate all active sessions</param>
        void TerminateActiveSessions(UserGroup groupOfUsers);

        /// <summary>
        /// Update an OnBase <see cref="User"/>.
        /// </summary>
        /// <param name="user">
        /// The Users to be updated.
        /// </param>
        void UpdateUser(User user);

        /// <summary>
        /// Update an OnBase <see cref="User"/>, and their settings.
        /// Only the <paramref name="settings"/> specified will be updated.
        /// </summary>
        /// <param name="user">
        /// The Users to be updated.
        /// </param>
        /// <param name="settings">
        /// The <see cref="User.UserSetting"/>'s and what the <see cref="User.UserSetting"/> should be updated to be.
        /// </param>
        /// <returns>
        ///   {<see cref="User.UserSetting"/>, <see cref="Result"/>}
        /// </returns>
        Dictionary<User.UserSetting, Result> UpdateUser(User user, Dictionary<User.UserSetting, Toggle> settings);

        /// <summary>
        /// Update the <see cref="User"/>'s named licenses.
        /// Only the <paramref name="licenses"/> specified will be updated.
        /// </summary>
        /// <param name="user">
        /// The Users to be updated.
        /// </param>
        /// <param name="licenses">
        /// The <see cref="User.NamedLicense"/>'s and what the <see cref="User.NamedLicense"/> should be updated to be.
        /// </param>
        /// <returns>
        ///   {<see cref="User.NamedLicense"/>, <see cref="Result"/>}
        /// </returns>
        Dictionary<User.NamedLicense, Result> UpdateNamedLicenses(User user, Dictionary<User.NamedLicense, Toggle> licenses);

        /// <summary>
        /// Renames a <see cref="UserGroup"/>.
        /// </summary>
        /// <param name="group">The <see cref="UserGroup"/> to be renamed.</param>
        /// <param name="newUserGroupName">The new name for <paramref name="group"/>.</param>
        /// <returns>True if <paramref name="group"/> was successfully renamed, otherwise false.</returns>
        bool RenameUserGroup(UserGroup group, string newUserGroupName);

        /// <summary>
        /// Sets the allowable institutions for an OnBase <see cref="User"/>.
        /// </summary>
        /// <param name="institutions">
        /// The <see cref="InstitutionList"/> that users should be given access to.
        /// </param>
        /// <param name="user">
        /// The Users to be updated.
        /// </param>
        void SetAllowableInstitutions(InstitutionList institutions, User user);
    }
}

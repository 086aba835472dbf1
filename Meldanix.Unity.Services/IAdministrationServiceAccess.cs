/*
 * Contract for administration calls on users, user groups, named licenses and security keywords,
 * covering creation, deletion, group membership, account locking and property changes.
 */
using System.Collections.Generic;
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Services
{
	internal interface IAdministrationServiceAccess
	{
		/// <summary>
		/// The principal is given by its kind and a number, with an isUserName flag beside them;
		/// RemoveSecurityKeyword also takes a keyword type ID.
		/// </summary>
		void AddSecurityKeyword(Keyword keyword, SecurityKeywordOperator keywordOperator, SecurityKeywordPrincipal securityKeywordPrinciple, long principalNum, bool isUserName);

		void AddUserToGroups(long userNum, IEnumerable<UserGroup> userGroups);

		User.UpdatedUserMetaData ChangeUserProperty(long userNum, User.UpdateUserProperties props);

		UserGroup CopyUserGroup(long templateUserGroupID, string newUserGroupName);

		User CreateUser(NewUserProperties props);

		void DeleteUser(long userNum);

		SecurityKeywordList GetSecurityKeywords(SecurityKeywordPrincipal keywordPrincipal, long principalNum);

		/// <summary>
		/// Callers that leave out userName pass null, so only userID is given.
		/// </summary>
		User GetUser(long userID, string userName = null);

		UserNamedLicenses GetNamedLicensesForUser(long userId);

		UserGroupList GetUserGroups();

		UserList GetUsers();

		UserList GetUsersInGroup(long userGroupID);

		void LockUserAccount(long userNum);

		void RemoveSecurityKeyword(Keyword keyword, long keywordTypeID, SecurityKeywordOperator keywordOperator, SecurityKeywordPrincipal keywordPrincipal, long principalNum, bool isUsername);

		void RemoveUserFromGroups(long userNum, IEnumerable<UserGroup> userGroups);

		void UnlockUserAccount(long userNum);
	}
}

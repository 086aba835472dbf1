using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
namespace Meldanix.Core.MedicalRecords.Facade {
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Meldanix.Core.Healthcare;
	using Meldanix.Core.Notifications;
	using Meldanix.Core.PasswordPolicy;
	using Meldanix.Localization;
	using Physician = Meldanix.Core.MedicalRecords.Physician;
	using PhysicianList = Meldanix.Core.MedicalRecords.PhysicianList;

	/// <summary>
	/// This is a facade class providing developers a way of accessing certain MRM library methods without having to understand Session object or license restrictions.
	/// This module is also used to access Healthcare library methods through the session object provided by MRM Session object.
	/// </summary>
	internal class PhysicianModule : MRMModuleBase {

		internal PhysicianModule(Session session)
			: base(session, Array.Empty<Meldanix.Common.MedicalRecords.MedicalRecordsContextType>()) {
			this.CheckPrivilege(Meldanix.Common.Core.MedicalRecordsPrivilegeType.ManagePhysicians);
		}

		/// <summary>
		/// Check password against defined policy for all users
		/// </summary>
		/// <param name="password">New password</param>
		internal void CheckPassword(string password) {
			// The policy is taken from the session's own user, so the new password is checked
			// against that user's policy rather than against any target user's.
			Policy passwordPolicy = this.Session.User.GetPasswordPolicy();
			var subject = new UserPswdPolicySubject(this.Session.DataSourceName, this.Session.User);
			var evaluator = new PolicyEvaluator(
					passwordPolicy, this.Session.DataSourceName, subject);
			// An empty string is passed as the current password, so the check treats this as a
			// brand-new password with no previous value to compare against.
			evaluator.CheckNewPassword(string.Empty, password);
		}

		/// <summary>
		/// Checks to see whether the username is available to be assigned to a new passmaster/user in the OnBase system.
		/// </summary>
		/// <param name="userName">The username to run against the current data source name on the module's session.</param>
		/// <returns>Returns true if the user name is available.  Returns false otherwise.</returns>
		internal bool CheckUserExists(string userName) {
			// Only Standard user types are looked up, so a name held by another user type is not
			// found by this check.
			return User.DoesUserExist(
				this.Session.DataSourceName,
				userName,
				UserType.Standard);
		}

		/// <summary>
		/// Creates a physician object with a new user.
		/// </summary>
		/// <param name="physician">The physician to create.</param>
		/// <param name="userID">The ID of the user to use.</param>
		internal void CreatePhysicianWithExistingUser(Physician physician, long userID) {
			physician.CreatePhysicianWithExistingUser(this.Session, userID);
		}

		/// <summary>
		/// Creates a physician object with a new user.
		/// </summary>
		/// <param name="userName">The username to assign to the new user/passmaster.</param>
		/// <param name="password">The password without any modifications to set.</param>
		/// <param name="userGroups">The user groups to add this user to.</param>
		/// <param name="realName">The real name to assign to this user.</param>
		/// <param name="email">The email to assign to this user.</param>
		/// <param name="physician">The physician to create.</param>
		internal void CreatePhysicianWithNewUser(string userName, string password, List<UserGroup> userGroups, string realName, string email, Physician physician) {
			// Both checks run before anything is created, so a caller without group rights, or a
			// group outside the medical records set, fails with no physician or user written.
			checkUserGroupAdministrationRights();
			this.validateMedicalUserGroups(userGroups);
			// The user groups are handed to the physician call, so group membership is set as part
			// of creating the user rather than in a later step.
			physician.CreatePhysicianWithNewUser(this.Session, userName, password, realName, email, userGroups);
		}

		/// <summary>
		/// Deletes a user given the user id
		/// </summary>
		/// <param name="userID">The user id to remove.</param>
		internal void DeleteUser(long userID) {
			//Make sure we have the privilege to do this operation
			this.CheckUser(ConfigurationRight.ManageMedicalUsers);

			User userToDelete = User.FromID(this.Session.DataSourceName, userID);
			// The user is looked up first so an unknown ID fails here, before the reauthentication
			// override is opened.
			Meldanix.Common.Guard.VerifyArgumentNotNull(userToDelete, "User");

			// The deletion runs inside the override scope, which is disposed at the end of the
			// block, so the override covers only this one call.
			using(this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges()) {
				Session medicalRecordsSession = this.Session as Session;
				medicalRecordsSession.GetAdministrationService(null).DeleteUser(userToDelete);
			}
		}

		/// <summary>
		/// Returns a list of the active users
		/// </summary>
		/// <returns>A list of the active users.</returns>
		internal UserInfoList GetActiveUsers() {
			return UserInfoList.GetCachedUserInfo(this.Session.DataSourceName).ActiveUsers;
		}

		/// <summary>
		/// Retrieves a collection of all physicians
		/// </summary>
		/// <returns>A physician list of all non-deleted physicians.</returns>
		internal PhysicianList GetAllPhysicians() {
			return Physician.GetAllPhysicians(this.Session, true);
		}

		/// <summary>
		/// Returns a list of the user groups assigned to the specified User.
		/// </summary>
		/// <param name="userID">The user ID for which to find all assigned user groups.  Zero or negative for a new User.</param>
		/// <returns>An empty user group list if the User is new.  If the user is not new, it returns a list of all user groups.</returns>
		internal UserGroupList GetAssignedUserGroups(long userID) {
			// The rights check runs even for a new user, so a caller without group rights cannot
			// use this method to get an empty list either.
			this.checkUserGroupAdministrationRights();
			UserGroupList assignedUserGroups = new UserGroupList();
			SystemNotificationModule module = new SystemNotificationModule(this.Session);
			// Zero or negative IDs stand for a user not yet saved; they skip the lookup and return
			// the empty list built above.
			if(userID > 0) {
				assignedUserGroups = module.GetMedicalRecordsUserGroupsForUser(userID);
			}
			return assignedUserGroups;
		}

		/// <summary>
		/// Gets the available user groups.
		/// To get the available user groups, we first get all the user groups.
		/// Next, remove assigned User Groups from the list
		/// </summary>
		/// <param name="assignedUserGroups">The list of the available user groups.</param>
		/// <returns>Returns a IEnumerable of user groups that may be added to a User</returns>
		internal IEnumerable<UserGroup> GetAvailableUserGroups(UserGroupList assignedUserGroups) {
			this.checkUserGroupAdministrationRights();
			// Except compares groups by their own equality, so a group in the assigned list that
			// is not among the medical records groups is simply ignored.
			return new SystemNotificationModule(this.Session)
				.GetUserGroups()
				.Except(assignedUserGroups);
		}

		/// <summary>
		/// Determines whether a specified user has been mapped previously to a physician.
		/// </summary>
		/// <param name="userID">ID of the user</param>
		/// <returns>True if the user has been mapped to a physician</returns>
		internal bool IsUserMappedToPhysician(long userID) {
			// A non-null result from the physician lookup by user ID is taken to mean the user is
			// already mapped.
			return Physician.FromID(this.Session, userID, true) != null;
		}

		/// <summary>
		/// Saves user groups for the User.
		/// </summary>
		/// <param name="userID">The id of the user to modify.</param>
		/// <param name="assignedUserGroups">A list of user groups to add.</param>
		/// <param name="removedUserGroups">A list of user groups to remove.</param>
		internal void SaveUserGroups(long userID, IEnumerable<UserGroup> assignedUserGroups, IEnumerable<UserGroup> removedUserGroups) {
			//Check privilege of current user
			this.checkUserGroupAdministrationRights();
			//Check groups for medical user groups only
			this.validateMedicalUserGroups(assignedUserGroups, removedUserGroups);

			//Load the user
			User user = User.FromID(this.Session.DataSourceName, userID);

			// The administration service is obtained inside the reauthentication override scope;
			// the group changes below are made with that service after the scope has closed.
			Core.AdministrationServices.IAdministrationService admin;
			using(this.Session.Security.OverrideReauthenticationForUserAndUserGroupChanges()) {
				admin = this.Session.GetAdministrationService(null);
			}

			//Add all of the user groups to the user
			admin.AddToUserGroups(user, assignedUserGroups);

			//Remove all of the user groups from the user
			admin.RemoveFromUserGroups(user, removedUserGroups);
		}

		/// <summary>
		/// Updates a physician.
		/// </summary>
		/// <param name="physician">The physician to update.</param>
		internal void Update(Physician physician) {
			physician.Update(this.Session);
		}

		/// <summary>
		/// Gets the display columns for physician admin.
		/// </summary>
		/// <returns>The static display columns.</returns>
		internal Meldanix.Common.Canvas.DisplayColumnList GetDisplayColumnsForPhysicianAdmin() {
			return DisplayColumns.PhysicianAdmin;
		}

		/// <summary>
		/// Checks to see if the current user has user group administration rights.
		/// </summary>
		private void checkUserGroupAdministrationRights() {
			// The call's result is discarded; whether access is granted depends only on the checks
			// that follow.
			UserGroup.GetUserGroups(this.Session);
			bool hasRights = false;
			// Rights need all of these: group administrator, ManageAllUsers, and at least one of
			// EditUsers or ExportUsers.
			if(this.Session.User.UserGroupAdministrator && User.AccessPermissions(this.Session, ConfigurationRight.ManageAllUsers)) {
				if(User.AccessPermissions(this.Session, ConfigurationRight.EditUsers) || User.AccessPermissions(this.Session, ConfigurationRight.ExportUsers)) {
					hasRights = true;
				}
			}
			if(!hasRights) {
				// The same insufficient-privileges message is used here and in the group
				// validation, so callers cannot tell the two failures apart.
				throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES", Array.Empty<object>()));
			}
		}

		/// <summary>
		/// Ensures that the given user group lists contain only medical records user groups.
		/// </summary>
		/// <param name="incomingGroups">The lists to examine.</param>
		private void validateMedicalUserGroups(params IEnumerable<UserGroup>[] incomingGroups) {
			// Only groups returned by the notification module count as medical records groups; any
			// group outside that list fails the whole call.
			SystemNotificationModule systemModule = new SystemNotificationModule(this.Session);
			UserGroupList UserGroups = systemModule.GetUserGroups();
			// The parameter is a params array, so one call can check the added and the removed
			// lists together. An empty list passes without error.
			foreach(IEnumerable<UserGroup> set in incomingGroups) {
				foreach(UserGroup ug in set) {
					if(UserGroups.Contains(ug) == false) {
						throw new Exception(Strings.GetString("STR_RC_INSUFFICIENTPRIVILEGES", Array.Empty<object>()));
					}
				}
			}
		}
	}
}

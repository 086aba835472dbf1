using Meldanix.Common;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Security;
using Meldanix.Core.Unity.ServiceModelLayer;
using Meldanix.Core.Unity.Utilities;
using Meldanix.Keywords;
using Meldanix.Logging;
using Meldanix.Services;
using Meldanix.Types;
using System;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Unity.Services
{
	/// <summary>
	/// Handlers for Administration Service. Implements Administration Service methods.
	/// </summary>
	[ServiceClass(typeof(UnityProvider), "AdministrationService")]
	public class AdministrationService : ServiceClassBase
	{
		#region Private Methods

		/// <summary>
		/// Returns a service model initialized with the current parameters.
		/// </summary>
		/// <returns>Administration Service Model for handling various actions</returns>
		private AdministrationServiceModel getServiceModelInstance()
		{
			return new AdministrationServiceModel(this, SoaRequest, SoaResponse);
		}

		/// <summary>
		/// The element names and property keys here are what clients read after CreateUser and
		/// ChangeUserProperty, so renaming them changes the response format.
		/// </summary>
		private ElementList CreateNamedLicensesElementList(User user)
		{
			ElementList namedLicenses = new ElementList("NamedLicenses");
			Element namedClient = new Element("namedClient");
			namedClient.Properties["namedClient"] = user.LicenseOptions.NamedUser;
			namedLicenses.Add(namedClient);
			Element namedWorkflow = new Element("namedWorkflow");
			namedWorkflow.Properties["namedWorkflow"] = user.LicenseOptions.NamedWorkflowUser;
			namedLicenses.Add(namedWorkflow);
			Element namedWorkView = new Element("namedWorkView");
			namedWorkView.Properties["namedWorkView"] = user.LicenseOptions.NamedWorkViewUser;
			namedLicenses.Add(namedWorkView);
			return namedLicenses;
		}

		#endregion

		#region User Group Methods

		/// <summary>
		/// Implementation of Administration Service "CopyUserGroup" method
		/// </summary>
		/// <remarks>
		/// Copies an existing user group into a new user group with the specified name.
		/// </remarks>
		[ServiceMethod("CopyUserGroup")]
		[ServiceParameter("TemplateUserGroupID", true, ServiceParameterDirection.Input)]
		[ServiceParameter("UserGroupName", true, ServiceParameterDirection.Input)]
		[ServiceParameter("UserGroup", true, ServiceParameterDirection.Output)]
		private void CopyUserGroup()
		{
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			// The override applies only while the administration service is being obtained. The
			// Find calls and changes made later run outside the using block.
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			AdministrationServiceModel serviceModelInstance = getServiceModelInstance();			
			// Find returns null when the group is missing or not visible to this session. That
			// case becomes a UserGroupNotFoundException rather than a failure inside
			// CreateUserGroup.
			UserGroup templateUserGroup = admin.UserGroups.Find(serviceModelInstance.TemplateUserGroupID);
			if (templateUserGroup == null)
				throw new UserGroupNotFoundException(string.Format("A UserGroup was not found with the specified template UserGroup ID: {0}",
					serviceModelInstance.TemplateUserGroupID));

            // The new group is created from the template with the given name. The response carries
            // the new group, not the template.
            UserGroup newUserGroup = admin.CreateUserGroup(templateUserGroup, serviceModelInstance.UserGroupName);
			serviceModelInstance.AddUserGroupInfoToResponse(newUserGroup);
		}

		#endregion

		#region User Methods

		/// <summary>
		/// Creates a new user with the specified arguments
		/// </summary>
		[ServiceMethod("CreateUser")]
		[ServiceParameter("userName", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("password", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("institutionID", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("realName", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("emailAddress", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("autoDisplayNum", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("userGroups", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("primaryUserGroupID", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("namedUserLicenses", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("namedUserError", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("templateUserID", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("integratedSecurityLogonOnly", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("newUserID", Required = true, Direction = ServiceParameterDirection.Output)]
		[ServiceParameter("displayName", Required = true, Direction = ServiceParameterDirection.Output)]
		[ServiceParameter("NamedLicenses", Required = false, Direction = ServiceParameterDirection.Output)]
		private void CreateUser()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// Set up the properties of the new user
			string name = GetRequestProperty("userName", string.Empty);
			// The userName is checked up front, so an empty name fails before any other request
			// parsing or service work.
			Guard.StringIsNotNullOrEmpty(name, "userName");
			string password = GetRequestProperty("password", string.Empty);
			bool integratedSecurityLogonOnly = GetRequestProperty("integratedSecurityLogonOnly", false);
			// A password is mandatory unless the account is for integrated logon only. In that
			// case an empty password is accepted and replaced below.
			if (!integratedSecurityLogonOnly && StringUtils.IsNullOrEmpty(password))
			{
				throw new ArgumentException("Password is null or empty.");
			}
			var newUserProperties = new NewUserPropertiesDefault(name, password);
			if (integratedSecurityLogonOnly)
			{
				// A value that is not null that cannot be perfectly hashed or stored is required to create the user
				// With the passed in password being stored the user will only be able to log in via AD
				newUserProperties.AutoCreatedOnFirstLogin = true;
				// This placeholder replaces the password from the request. The check above lets an
				// empty password through only when integratedSecurityLogonOnly is true, and the
				// placeholder then gives the new user a non-empty value.
				newUserProperties.Password = "ntpassword";
			}
			long unityInstitutionID = GetRequestProperty("institutionID", 0L);
			string realName = GetRequestProperty("realName", string.Empty);
			string emailAddress = GetRequestProperty("emailAddress", string.Empty);
			long unityPrimaryUserGroupId = GetRequestProperty("primaryUserGroupID", 0L);
			long templateUserID = GetRequestProperty("templateUserID", 0L);
			// Zero, the default when the parameter is absent, means "not supplied". A zero ID
			// therefore never overrides the default on the new user. The same rule applies to
			// institution and primary group below, and empty strings are treated the same way for
			// the name fields.
			if (templateUserID != 0)
			{
				newUserProperties.TemplateUserID = templateUserID;
			}
			if (unityInstitutionID != 0)
			{
				newUserProperties.InstitutionID = unityInstitutionID;
			}
			if(!string.IsNullOrEmpty(realName))
			{
				newUserProperties.RealName = realName;
			}
			if(!string.IsNullOrEmpty(emailAddress))
			{
				newUserProperties.EmailAddress = emailAddress;
			}
			if (unityPrimaryUserGroupId != 0)
			{
				newUserProperties.PrimaryUserGroupID = unityPrimaryUserGroupId;
			}

			bool namedUserError = GetRequestProperty("namedUserError", false);
			// When namedUserError is true, creation is told to cancel if a named license is
			// unavailable. The result is then checked again after CreateUser.
			if (namedUserError)
			{
				newUserProperties.CancelCreationOnNamedLicenseUnavailable = true;
			}
			if(this.SoaRequest["namedUserLicenses"] != null)
			{
				ElementList namedLicensesElementToEnable = GetRequestElementList("namedUserLicenses");
				// A HashSet means that a license listed twice is requested only once. An unknown
				// license number throws before the user is created.
				var namedLicenses = new System.Collections.Generic.HashSet<User.NamedLicense>();

				foreach (Element element in namedLicensesElementToEnable)
				{
					long unityNamedLicenseValue = Convert.ToInt64(element.GetProperty("NamedUserLicenseID"));
					User.NamedLicense coreNamedLicense = getCoreLicenseFromUnityValue(unityNamedLicenseValue);
					namedLicenses.Add(coreNamedLicense);
				}
				newUserProperties.NamedLicenses = namedLicenses;
			}
			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Build the user based on the information provided
			User newUser = admin.CreateUser(newUserProperties, out var licensesResult);

			if (namedUserError)
			{
				// A null result counts as a failure here just like LicenseUnavailable. The user
				// has already been created at this point, so the exception does not undo the
				// creation; it only stops group membership and the response parameters from being
				// added.
				if (licensesResult == null || licensesResult.ContainsValue(Result.LicenseUnavailable))
				{
					// This is a rare case, since most licenses would be checked with AVAILABLE_LICENSES list.
					// but in case of named client license, this is a likely scenario.
					// Throw a LicenseNotAssignedException with License not available details.
					throw new LicenseNotAssignedException(
						string.Format("Creation of User '{0}' failed. Named License(s) unavailable. See Exception details for more information.", newUserProperties.Username));
				}
				// Otherwise, just proceed to the next step, adding user to groups.
			}
			if(this.SoaRequest["userGroups"] != null)
			{
				// Add any indicated user groups
				var groupList = GetRequestElementList("userGroups");
				var groupsToAdd = new UserGroupList();
				// Unknown or inaccessible groups are logged and skipped, so creation still
				// succeeds with the remaining groups. This differs from AddUserToGroups, which
				// throws on the first missing group.
				foreach (Element element in groupList)
				{
					long unityUserGroupId = Convert.ToInt64(element.GetProperty("UserGroupID"));
					var userGroup = admin.UserGroups.Find(unityUserGroupId);
					if (null != userGroup)
					{
						groupsToAdd.Add(userGroup);
					}
					else
					{
						ErrorViewerWriter.WriteMessage(string.Format("New User: {0} was not added to UserGroup: {1}. The UserGroup either does not exist or the current User does not not have access to it.", newUser.ID, unityUserGroupId));
					}
				}
				// AddToUserGroups is called only when at least one group resolved, so an empty or
				// fully unresolvable list makes no call.
				if (groupsToAdd.Count > 0)
				{
					admin.AddToUserGroups(newUser, groupsToAdd);
				}
			}

			// Send the necessary output back to the client
			SoaResponse.AddParameter("newUserID", newUser.ID);
			SoaResponse.AddParameter("displayName", newUser.DisplayName);
			// NamedLicenses is returned only when license assignment produced at least one result.
			// It reports the three license flags as stored on the new user.
			if(licensesResult != null && licensesResult.Count > 0)
			{
				ElementList namedLicenses = CreateNamedLicensesElementList(newUser);
				SoaResponse.AddParameter("NamedLicenses", namedLicenses);
			}
		}

		/// <summary>
		/// Deletes a user
		/// </summary>
		[ServiceMethod("DeleteUser")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		private void DeleteUser()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Get the user to delete, validate they exist
			long userNum = GetRequestProperty("userNum", 0L);
			// A missing userNum defaults to 0. The guard then rejects the null result of the
			// lookup before any delete is attempted.
			User deleteUser = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(deleteUser, "User");
			admin.DeleteUser(deleteUser);
		}

		/// <summary>
		/// Adds a specified user to the specified user groups
		/// </summary>
		[ServiceMethod("AddUserToGroups")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("groupNums", Required = true, Direction = ServiceParameterDirection.Input)]
		private void AddUserToGroups()
		{
			// Check for open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Parse user & user group IDs, get user & user groups
			long userNum = GetRequestProperty("userNum", 0L);
			User user = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(user, "User");
			// Deleted users are rejected before any group is looked up, so nothing is added for
			// them.
			if (user.Settings.DeletedUser)
			{
				throw new InvalidOperationException("Can't modify deleted users");
			}

			if(this.SoaRequest["groupNums"] != null)
			{
				// Add list of groups to user
				var groupList = GetRequestElementList("groupNums");
				var groupsToAdd = new UserGroupList();
				// Every group must resolve. The first missing one throws, and because the groups
				// are collected first, no membership is changed in that case.
				foreach (Element element in groupList)
				{
					long unityUserGroupId = Convert.ToInt64(element.GetProperty("UserGroupID"));
					var addGroup = admin.UserGroups.Find(unityUserGroupId);
					Guard.VerifyArgumentNotNull(addGroup, "UserGroup");
					groupsToAdd.Add(addGroup);
				}

				if (groupsToAdd.Count > 0)
				{
					admin.AddToUserGroups(user, groupsToAdd);
				}
			}
		}

		/// <summary>
		/// Removes a specified user from the specified user groups
		/// </summary>
		[ServiceMethod("RemoveUserFromGroups")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("groupNums", Required = true, Direction = ServiceParameterDirection.Input)]
		private void RemoveUserFromGroups()
		{
			// Check for open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Parse user & user group IDs, get user & user groups
			long userNum = GetRequestProperty("userNum", 0L);
			User user = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(user, "User");
			if (user.Settings.DeletedUser)
			{
				throw new InvalidOperationException("Can't modify deleted users");
			}

			if(this.SoaRequest["groupNums"] != null)
			{
				// Remove list of groups to user
				var groupList = GetRequestElementList("groupNums");
				var groupsToRemove = new UserGroupList();
				// Every group must resolve, and all are collected before RemoveFromUserGroups
				// runs. A missing group therefore aborts the request without removing anything.
				foreach (Element element in groupList)
				{
					long unityUserGroupId = Convert.ToInt64(element.GetProperty("UserGroupID"));
					var removeGroup = admin.UserGroups.Find(unityUserGroupId);
					Guard.VerifyArgumentNotNull(removeGroup, "UserGroup");
					groupsToRemove.Add(removeGroup);
				}
				if (groupsToRemove.Count > 0)
				{
					admin.RemoveFromUserGroups(user, groupsToRemove);
				}
			}
		}

		/// <summary>
		/// Changes the specified properties of the indicated user.
		/// </summary>
		[ServiceMethod("ChangeUserProperty")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("userName", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("emailAddress", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("realName", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("primaryUserGroupID", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("password", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("namedUserLicenses", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("namedUserError", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("changePasswordAtLogin", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("newUserName", Required=false, Direction=ServiceParameterDirection.Output)]
		[ServiceParameter("newDisplayName", Required = false, Direction = ServiceParameterDirection.Output)]
		[ServiceParameter("NamedLicenses", Required = false, Direction = ServiceParameterDirection.Output)]
		private void ChangeUserProperty()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;

			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}

			// Extract the username from the input parameters and find the corresponding user object
			long userNum = GetRequestProperty("userNum", 0L);
			User userToChange = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(userToChange, "User");
			// Service accounts are also refused here, unlike in the lock, unlock and group
			// methods, which block only deleted users.
			if (userToChange.Settings.DeletedUser || userToChange.IsServiceAccount)
			{
				throw new InvalidOperationException(
					string.Format("Attempt to update User ID {0} failed. Service account users and deleted users cannot be updated with the Unity API.",
						userToChange.ID));
			}

			System.Collections.Generic.Dictionary<User.NamedLicense, Toggle> licenseToggle = null;
			bool updateUser = true;
			bool displayNameChanged = false;
			string oldName = null;
			string oldDisplayName = null;

			if(this.SoaRequest["userName"] != null)
			{
				string userName = GetRequestProperty("userName", string.Empty);
				displayNameChanged = true;
				oldName = userToChange.Name;
				oldDisplayName = userToChange.DisplayName;
				userToChange.Name = userName;
				updateUser = false;
			}

			if(this.SoaRequest["emailAddress"] != null)
			{
				string emailAddress = GetRequestProperty("emailAddress", string.Empty);
				userToChange.EmailAddress = emailAddress;
				updateUser = false;
			}

			if(this.SoaRequest["realName"] != null)
			{
				string realName = GetRequestProperty("realName", string.Empty);
				displayNameChanged = true;
				oldDisplayName = userToChange.DisplayName;
				userToChange.RealName = realName;
				updateUser = false;
			}

			if(this.SoaRequest["primaryUserGroupID"] != null)
			{
				long primaryUsergroupId = GetRequestProperty("primaryUserGroupID", 0L);
				userToChange.PrimaryUserGroupID = primaryUsergroupId;
				updateUser = false;
			}

			if(this.SoaRequest["namedUserLicenses"] != null)
			{
				updateUser = false;
				ElementList licenseElements = GetRequestElementList("namedUserLicenses");
				// A license listed twice makes Dictionary.Add throw, so duplicate license IDs fail
				// the whole request before anything is saved.
				licenseToggle = new System.Collections.Generic.Dictionary<User.NamedLicense, Toggle>(licenseElements.Count);
				foreach (Element licenseElement in licenseElements)
				{
					long unityNamedLicenseValue = Convert.ToInt64(licenseElement.GetProperty("NamedUserLicenseID"));
					User.NamedLicense registeredLicense = getCoreLicenseFromUnityValue(unityNamedLicenseValue);
					long namedLicenseValue = Convert.ToInt64(licenseElement.GetProperty("LicenseToggle"));
					Toggle namedLicenseToggle = Toggle.Off;
					// Only the value 1 turns a license on. Every other number, including 2 or -1,
					// turns it off.
					if (namedLicenseValue == 1) namedLicenseToggle = Toggle.On;
					licenseToggle.Add(registeredLicense, namedLicenseToggle);
				}
			}

			System.Collections.Generic.Dictionary<User.NamedLicense, Result> licensesResult = null;
			System.Collections.Generic.Dictionary<User.UserSetting, Toggle> settingsToggle = null;
			// updateUser is set to false as soon as any updatable property is present, so
			// "!updateUser" means "something changed". A request carrying only a password skips
			// UpdateNamedLicenses and UpdateUser entirely. licenseToggle stays null when no
			// namedUserLicenses were sent, and settingsToggle is always null here.
			if( !updateUser)
			{
				licensesResult = admin.UpdateNamedLicenses(userToChange, licenseToggle);
				admin.UpdateUser(userToChange, settingsToggle);
			}

			// The password is changed after UpdateUser, so a rename or other property change is
			// saved even when ChangePassword then throws on a password it rejects.
			// changePasswordAtLogin is read only when a password is supplied and defaults to
			// false.
			if(this.SoaRequest["password"] != null)
			{
				// The call to change the user password could fail if the password is not valid.
				// Check the exception for the error text.
				string newPassword = GetRequestProperty("password", string.Empty);
				userToChange.ChangePasswordAtLogin = GetRequestProperty("changePasswordAtLogin", false);
				admin.ChangePassword(userToChange, newPassword);
			}

			// Top parameter username and display name were changed.
			// Send back these parameters to the client if they were changed after updating the user always
			// to account for changes made in PreChangeUserProperty and PostChangeUserProperty overrides.
			if( !updateUser)
			{
				// This check runs only after the user update and any password change have been
				// applied, so the exception reports a partial success: every other property change
				// has already been saved and only the unavailable licenses were left out.
				if (GetRequestProperty("namedUserError", false) && licensesResult.ContainsValue(Result.LicenseUnavailable))
				{
					// This is a rare case, since most licenses would be checked with AVAILABLE_LICENSES list.
					// but in case of named client license, this is a likely scenario.
					// Throw a LicenseNotAssignedException with License not available details.
					throw new LicenseNotAssignedException(
						string.Format("User Property changes Applied except for Named License(s) unavailable. See Exception details for more information."));
				}

				// The user is fetched again rather than read from userToChange, so the response
				// reflects the stored name and display name. These may differ from what was sent,
				// because the update pipeline can change them.
				if (displayNameChanged || licenseToggle != null)
				{
					User user = admin.Users.Find(userNum);
					Guard.VerifyArgumentNotNull(user, "User");
					// oldName is set only when userName was sent. A newUserName is returned only
					// if the stored name really differs, compared ordinally so that a case-only
					// rename still counts.
					if (oldName != null && !oldName.Equals(user.Name, StringComparison.Ordinal))
					{
						// Username was changed. Send back new user name to client to update title bar, etc.
						SoaResponse.AddParameter("newUserName", user.Name);
					}
					// oldDisplayName is captured by either the userName or the realName branch. If
					// both run, realName overwrites it with the display name as it was after the
					// rename was applied in memory. The display name was not saved at that point,
					// so the captured value is still the one from before the update.
					if (oldDisplayName != null && !oldDisplayName.Equals(user.DisplayName, StringComparison.Ordinal))
					{
						// Display name was changed. Send back new display name to client to update title bar, etc.
						SoaResponse.AddParameter("newDisplayName", user.DisplayName);
					}
					if (licenseToggle != null)
					{
						ElementList namedLicenses = CreateNamedLicensesElementList(user);
						SoaResponse.AddParameter("NamedLicenses", namedLicenses);
                    }					
				}
			}			
		}

		/// <summary>
		/// Unlocks the indicated user account
		/// </summary>
		[ServiceMethod("UnlockUserAccount")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		private void UnlockUserAccount()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Get the user to unlock and validate they exist
			long userNum = GetRequestProperty("userNum", 0L);
			User unlockUser = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(unlockUser, "User");
			// Unlocking goes through EnableUser. Deleted users are refused first.
			if (unlockUser.Settings.DeletedUser)
			{
				throw new InvalidOperationException("Can't modify deleted users");
			}
			admin.EnableUser(unlockUser);
		}

		/// <summary>
		/// Locks the indicated user account
		/// </summary>
		[ServiceMethod("LockUserAccount")]
		[ServiceParameter("userNum", Required = true, Direction = ServiceParameterDirection.Input)]
		private void LockUserAccount()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Lock the user
			long userNum = GetRequestProperty("userNum", 0L);
			User lockUser = admin.Users.Find(userNum);
			Guard.VerifyArgumentNotNull(lockUser, "User");
			if (lockUser.Settings.DeletedUser)
			{
				throw new InvalidOperationException("Can't modify deleted users");
			}
			// Locking goes through DisableUser. The lookup and the deleted-user check are the same
			// as in UnlockUserAccount.
			admin.DisableUser(lockUser);
		}
		#endregion

		#region Security Keyword Methods

		/// <summary>
		/// Retrieves the security keywords for the indicated user/group.
		/// </summary>
		[ServiceMethod("GetSecurityKeywords")]
		[ServiceParameter("keywordPrincipal", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("principalNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("securityKeywords", Required = true, Direction = ServiceParameterDirection.Output)]
		private void GetSecurityKeywords()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			// Get parameters from SOA request
			long unityPrincipalType = GetRequestProperty("keywordPrincipal", 0L);
			long principalNum = GetRequestProperty("principalNum", 0L);

			// Retrieve list of security keywords for specified user/group
			SecurityKeywordList coreSecurityKeywordList;

			Meldanix.Types.ElementList unitySecurityKeywordList = new Meldanix.Types.ElementList("SecurityKeywords");
			// keywordPrincipal 0 selects a user. Every other value, not only 1, is treated as a
			// user group.
			if (0 == unityPrincipalType)
			{
				var user = admin.Users.Find(principalNum);
				Guard.VerifyArgumentNotNull(user, "User");
				coreSecurityKeywordList = admin.GetSecurityKeywords(user, SecurityKeywordType.All);
			}
			else
			{
				var userGroup = admin.UserGroups.Find(principalNum);
				Guard.VerifyArgumentNotNull(userGroup, "UserGroup");
				coreSecurityKeywordList = admin.GetSecurityKeywords(userGroup, SecurityKeywordType.All);
			}

			// Convert security keyword list to Unity format to be sent back to the client
			foreach (var coreSecurityKeyword in coreSecurityKeywordList)
			{
				// Username keywords are blanked before they are serialized, so the client never
				// receives the stored name as the keyword value. ConvertToElement then sends
				// securityKeyword.Value for these keywords instead of the typed value.
				if (coreSecurityKeyword.IsUserName)
				{
					// Set value to empty if this is a user name security keyword
					coreSecurityKeyword.Keyword.SetBlank();
				}
				unitySecurityKeywordList.Add(ConvertToElement(coreSecurityKeyword));
			}
			SoaResponse.AddParameter("securityKeywords", unitySecurityKeywordList);
		}

		/// <summary>
		/// Adds a security keyword to the specified user or group.
		/// </summary>
		[ServiceMethod("AddSecurityKeyword")]
		[ServiceParameter("keyword", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("keywordOperator", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("keywordPrincipal", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("principalNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("isUserName", Required = false, Direction = ServiceParameterDirection.Input)]
		private void AddSecurityKeyword()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			Meldanix.Common.Core.Keywords.Keyword keyword = UnitySerializer.DeserializeKeywordInner(GetRequestElement("keyword"), Session);

			// Security keywords are limited to alphanumeric and numeric keyword kinds. Any other
			// type is rejected before any principal lookup or change.
			if (!keyword.KeywordType.IsAlphanumericKind() && !keyword.KeywordType.IsNumericKind())
			{
				throw new InvalidOperationException("Only numeric and alphanumeric keywords can be assigned as security keywords");
			}

			bool isUserName = GetRequestProperty("isUserName", false);
			long principalNum = GetRequestProperty("principalNum", 0L);
			long unityPrincipal = GetRequestProperty("keywordPrincipal", 0L);
			// The operator is cast straight from the request number without a range check. An
			// omitted value becomes operator 0.
			SecurityKeywordOperator keywordOperator = (SecurityKeywordOperator)GetRequestProperty("keywordOperator", 0L);

			// Check if this is a user or a group, get object
			if (0 == unityPrincipal)
			{
				var user = admin.Users.Find(principalNum);
				Guard.VerifyArgumentNotNull(user, "User");
				if (user.Settings.DeletedUser)
				{
					throw new InvalidOperationException("Can't modify deleted users");
				}
				if (isUserName)
				{
					admin.AddUsernameSecurityKeyword(user, keyword.KeywordType, keywordOperator, SecurityKeywordType.System);
				}
				else
				{
					if (keyword.IsBlank)
						throw new InvalidOperationException("Security keyword cannot be blank");
					admin.AddSecurityKeyword(user, keyword, keywordOperator, SecurityKeywordType.System);
				}
			}
			else
			{
				var userGroup = admin.UserGroups.Find(principalNum);
				Guard.VerifyArgumentNotNull(userGroup, "UserGroup");
				if (isUserName)
				{
					admin.AddUsernameSecurityKeyword(userGroup, keyword.KeywordType, keywordOperator, SecurityKeywordType.System);
				}
				else
				{
					admin.AddSecurityKeyword(userGroup, keyword, keywordOperator, SecurityKeywordType.System);
				}
			}
		}

		/// <summary>
		/// Removes a security keyword from the specified user or group.
		/// </summary>
		[ServiceMethod("RemoveSecurityKeyword")]
		[ServiceParameter("keyword", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("keywordType", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("keywordOperator", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("keywordPrincipal", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("principalNum", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("isUsername", Required = true, Direction = ServiceParameterDirection.Input)]
		private void RemoveSecurityKeyword()
		{
			// Check for an open session
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			var keyword = UnitySerializer.DeserializeKeywordInner(GetRequestElement("keyword"), Session);
			SecurityKeywordOperator operatorFlags = (SecurityKeywordOperator)GetRequestProperty("keywordOperator", 0L);
			// Unlike AddSecurityKeyword, this converts the principal number straight to the
			// SecurityKeywordPrincipal enum and compares it with User, instead of testing it for
			// 0.
			SecurityKeywordPrincipal principalType = (SecurityKeywordPrincipal)GetRequestProperty("keywordPrincipal", 0L);
			bool isUsername = GetRequestProperty("isUsername", false);
			string normalizedKeywordValue = keyword.GetNormalizedString();
			long unityKeywordType = GetRequestProperty("keywordType", 0L);
			long unityPrincipalNum = GetRequestProperty("principalNum", 0L);

			SecurityManager securityManager = new SecurityManager(Session);
			// Only 0 maps to System. Any other value, including negative values, maps to Custom,
			// and TypeFlags must match this exactly for a keyword to be found.
			SecurityKeywordType keywordTypeFlags = 0L == unityKeywordType
				? SecurityKeywordType.System
				: SecurityKeywordType.Custom;

			// Get current list of security keywords for the specified user/group,
			// get the security keyword matching the inputs, and remove it if it exists
			SecurityKeywordList keywordList;
			if (principalType == SecurityKeywordPrincipal.User)
			{
				var user = admin.Users.Find(unityPrincipalNum);
				Guard.VerifyArgumentNotNull(user, "User");
				if (user.Settings.DeletedUser)
				{
					throw new InvalidOperationException("Can't modify deleted users");
				}
				keywordList = admin.GetSecurityKeywords(user, SecurityKeywordType.All);
				// For a username keyword the caller's keyword value is ignored and the user's own
				// name is matched instead. This is because stored username keywords hold the name
				// while GetSecurityKeywords returns them blanked.
				if (isUsername)
				{
					// If this is Username keyword, then we do not allow blank Username keyword
					// Thus, set normalizedKeywordValue to username of the user.
					normalizedKeywordValue = user.Name;
				}
			}
			else
			{
				var userGroup = admin.UserGroups.Find(unityPrincipalNum);
				keywordList = admin.GetSecurityKeywords(userGroup, SecurityKeywordType.All);
			}
			bool keywordrRmoved = false;		
			// Only the first match is removed. The value comparison ignores case and culture,
			// while principal, keyword type, operator and type flags must match exactly. If
			// nothing matches, the exception below is thrown and nothing is changed.
			foreach (SecurityKeyword keywd in keywordList)
			{
				if (keywd.Principal == principalType &&
					(keywd.KeywordTypeID == keyword.KeywordType.ID && keywd.OperatorFlags == operatorFlags && keywd.TypeFlags == keywordTypeFlags &&
					keywd.Keyword.GetNormalizedString().Equals(normalizedKeywordValue, StringComparison.InvariantCultureIgnoreCase)))
				{
					admin.RemoveSecurityKeyword(keywd);
					keywordrRmoved = true;
					break;
				}
			}
			if (!keywordrRmoved)
			{
				throw new InvalidOperationException(string.Format("There is no security keyword of type '{0}' with value '{1}' to remove.", keyword.KeywordType.Name, normalizedKeywordValue));
			}
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Takes a <see cref="SecurityKeyword"/> object from the Core API and returns an <see cref="Element"/> object representing that security keyword.
		/// </summary>
		/// <param name="securityKeyword">The Core SecurityKeyword object to convert.</param>
		/// <returns>The Unity object representing the security keyword.</returns>
		private Element ConvertToElement(SecurityKeyword securityKeyword)
		{
			Guard.VerifyArgumentNotNull(securityKeyword, "securityKeyword");

			// Create Unity object containing the security keyword's properties
			Element securityKeywordElement = new Element();
			securityKeywordElement.Properties.Add("ID", securityKeyword.KeywordTypeID);
			securityKeywordElement.Properties.Add("Name", securityKeyword.KeywordTypeName);
			if (!securityKeyword.IsUserName)
			{
				// The CLR type sent as "Value" follows the keyword data type. For example, Integer
				// and Currency are both sent as decimal, and DateTime and TimeOnly as DateTime.
				// Any data type not listed here makes the whole GetSecurityKeywords response fail.
				switch (securityKeyword.Keyword.KeywordType.DataType)
				{
					case KeywordDataType.AlphaNumeric:
					case KeywordDataType.Computer:
					case KeywordDataType.Ole:
					case KeywordDataType.Money:
						securityKeywordElement.Properties.Add("Value", securityKeyword.Keyword.GetValue<string>());
						break;
					case KeywordDataType.DateTime:
					case KeywordDataType.TimeOnly:
						securityKeywordElement.Properties.Add("Value", securityKeyword.Keyword.GetValue<DateTime>());
						break;
					case KeywordDataType.Float:
						securityKeywordElement.Properties.Add("Value", securityKeyword.Keyword.GetValue<double>());
						break;
					case KeywordDataType.Currency:
					case KeywordDataType.Integer:
					case KeywordDataType.SingleChoice:
						securityKeywordElement.Properties.Add("Value", securityKeyword.Keyword.GetValue<decimal>());
						break;
					case KeywordDataType.ExternalID:
						securityKeywordElement.Properties.Add("Value", securityKeyword.Keyword.GetValue<long>());
						break;
					default:
						throw new System.ApplicationException("Invalid keyword type.");
				}
			}
			else
			{
				securityKeywordElement.Properties.Add("Value", securityKeyword.Value);
			}
			securityKeywordElement.Properties.Add("Type", (long)securityKeyword.TypeFlags);
			securityKeywordElement.Properties.Add("Operator", (long)securityKeyword.OperatorFlags);
			securityKeywordElement.Properties.Add("IsUsername", securityKeyword.IsUserName);
			// The principal is written back as 0 for a user and 1 for a group, the same numbering
			// AddSecurityKeyword and GetSecurityKeywords read from the request.
			if (SecurityKeywordPrincipal.User == securityKeyword.Principal)
			{
				securityKeywordElement.Properties.Add("Principal", 0);
			}
			else
			{
				securityKeywordElement.Properties.Add("Principal", 1);
			}
			securityKeywordElement.Properties.Add("IDOfPrincipal", securityKeyword.ObjectID);

			return securityKeywordElement;
		}
		#endregion

		#region Utility Methods

		/// <summary>
		/// A simpler solution for converting corresponding values between Unity and Core Library.
		/// Modeled similar to how mapping is done between indexing values.
		/// <remarks>
		/// Values that have no corresponding NamedLicense cause an exception.
		/// </remarks>
		/// </summary>
		/// <param name="unityValue"> A long is passed as that is how TSTypes are parsed from the Import/Export.</param>
		/// <returns>Core Library NamedLicense Value</returns>
		private User.NamedLicense getCoreLicenseFromUnityValue(long unityValue)
		{
			// The request numbers 0, 1 and 2 map to Named_Client, Named_Workflow_User and
			// Named_WorkView_User. Any other number throws, which aborts the calling request
			// before any user is created or changed.
			switch (unityValue)
			{
				case 0: // Client
					return User.NamedLicense.Named_Client;
				case 1: // Workflow
					return User.NamedLicense.Named_Workflow_User;
				case 2: // WorkView
					return User.NamedLicense.Named_WorkView_User;
				default:
					throw new System.InvalidOperationException("Invalid Named License Value Passed to Unity Administration Service Handler");
			}
		}

		#endregion

		#region UserGroup Methods

		/// <summary>
		/// Implementation of Administration Service "GetUserGroups" method
		/// </summary>
		/// <remarks>
		/// Return results contains NV Pairs in the following format...
		/// Id:               4325
		/// Name:             Test (external)
		/// Description:      (null)
		/// PrimaryUser: 31267
		/// </remarks>
		[ServiceMethod("GetUserGroups")]
		[ServiceParameter("list", Required = true, Direction = ServiceParameterDirection.Output)]
		private void GetUserGroups()
		{
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			var userGroups = admin.UserGroups;
			// The whole visible group list is returned with no filtering.
			SoaResponse.AddParameter("list", UserGroupService.ConvertUserGroupsToElemList(userGroups));
		}

		#endregion

		#region User Methods

		/// <summary>
		/// Implementation of Administration Service "GetUsers" method
		/// </summary>
		/// <remarks>
		/// Return results contains NV Pairs in the following format...
		/// ID: 7281
		/// Name
		/// Description: (null)
		/// RealName
		/// EmailAddress: (null)
		/// InstitutionID: 1
		/// PrimaryUserGroupID: 684
		/// PasswordLastChanged: 2014-10-22T13:18:12.0796078
		/// IsAuthorizationException: true
		/// IsDeleted: false
		/// IsAccountLockedOut: false
		/// </remarks>
		[ServiceMethod("GetUsers")]
		[ServiceParameter("list", Required = true, Direction = ServiceParameterDirection.Output)]
		private void GetUsers()
		{
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			var users = admin.Users;
			var userElementList = new ElementList("User");

			foreach (var user in users)
			{
				// Every user visible to the administration service is listed, including deleted
				// ones. The IsDeleted value in each entry tells clients which users these are.
				userElementList.Add(UnitySerializer.Serialize(user, false));
			}

			SoaResponse.AddParameter("list", userElementList);
		}

		[ServiceMethod("GetUser")]
		[ServiceParameter("userId", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("userName", Required = false, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("user", Required = false, Direction = ServiceParameterDirection.Output)]
		private void GetUser()
		{
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}

			long userId = GetRequestProperty("userId", 0L);
			string name = GetRequestProperty("userName", string.Empty);

			// The user can be found by ID or by name. When nothing matches, the "user" output is
			// simply omitted rather than an error being raised.
			User foundUser = FindUtility.Find(userId, name, admin.Users);

			if (foundUser != null)
				SoaResponse.AddParameter("user", UnitySerializer.Serialize(foundUser, true));
		}

		/// <summary>
		/// Get the named licenses applied to a user.
		/// </summary>
		/// <returns>
		/// The response will contain an element 'NamedLicenses' with the properties
		/// NamedClient, NamedWorkflow and NamedWorkView, indicating which of
		/// those licenses are applied to the user.
		/// </returns>
		[ServiceMethod("GetNamedLicensesForUser")]
		[ServiceParameter("userId", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("NamedLicenses", Required = true, Direction = ServiceParameterDirection.Output)]
		private void GetNamedLicensesForUser()
		{
			// This method reads only the cached user data and never obtains the administration
			// service, so no reauthentication override is used here.
			ServiceUtility.RequireSession(Session);

			// Perform the query on the cached user info list as it's safe since we're not doing any updates.
			var userCache = new UserInfoList(UserInfoList.GetCachedUserInfo(Session.DataSourceName).AllUsers.FindAll(u => !u.IsDeleted));

			long userId = GetRequestProperty("userId", 0L);
			var userInfo = userCache.Find(userId) ?? UserInfo.FromID(Session, userId);
			// This covers both a miss in the cache and a failed direct load. Either way the
			// request fails with an error naming the ID.
			if (userInfo == null)
			{
				throw new InvalidOperationException("Unable to find user ID: " + userId);
			}

			Element namedLicenses = new Element("NamedLicenses");
			namedLicenses.SetProperty("NamedClient", User.LicenseSettings.IsNamedLicenseAssigned(userInfo.DataSourceName, userInfo.DataObject, User.NamedLicense.Named_Client));
			namedLicenses.SetProperty("NamedWorkflow", User.LicenseSettings.IsNamedLicenseAssigned(userInfo.DataSourceName, userInfo.DataObject, User.NamedLicense.Named_Workflow_User));
			namedLicenses.SetProperty("NamedWorkView", User.LicenseSettings.IsNamedLicenseAssigned(userInfo.DataSourceName, userInfo.DataObject, User.NamedLicense.Named_WorkView_User));
			SoaResponse.AddParameter("NamedLicenses", namedLicenses);
		}

		/// <summary>
		/// Implementation of Administration Service "GetUsersInGroup" method
		/// </summary>
		/// <remarks>
		/// Return results contains NV Pairs in the following format...
		/// ID: 7281
		/// Name
		/// Description: (null)
		/// RealName
		/// EmailAddress: (null)
		/// InstitutionID: 1
		/// PrimaryUserGroupID: 684
		/// PasswordLastChanged: 2014-10-22T13:18:12.0796078
		/// IsAuthorizationException: true
		/// IsDeleted: false
		/// IsAccountLockedOut: false
		/// </remarks>
		[ServiceMethod("GetUsersInGroup")]
		[ServiceParameter("usergroupID", Required = true, Direction = ServiceParameterDirection.Input)]
		[ServiceParameter("list", Required = true, Direction = ServiceParameterDirection.Output)]
		private void GetUsersInGroup()
		{
			ServiceUtility.RequireSession(Session);

			// We need to override access control exception which is thrown when trying to fetch a user group
			// The user still doesn't have access to the user group unless we have the below mentioned two overrides.
			IAdministrationService admin;
			using (Session.Security.OverrideReauthenticationForUserAndUserGroupChanges())
			{
				admin = Session.GetAdministrationService(null);
			}
			long userGroupId = GetRequestProperty("usergroupID", 0L);
			UserGroup usergroup = admin.UserGroups.Find(userGroupId);
			// A null result covers both a missing group and one the caller may not administer.
			// Both produce the same error message.
			if (null == usergroup)
			{
				throw new InvalidOperationException("Unable to find usergroup ID " + userGroupId + ". Verify that the usergroup exists or if the user has rights to administer it");
			}

			// Users are serialized with false here, as in GetUsers, while GetUser passes true.
			var users = usergroup.GetUsers(Session);
			var userElementList = new ElementList("User");

			foreach (User user in users)
			{
				userElementList.Add(UnitySerializer.Serialize(user, false));
			}

			SoaResponse.AddParameter("list", userElementList);
		}

		#endregion
	}
}

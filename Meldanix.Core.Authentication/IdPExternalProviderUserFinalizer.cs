/*
 * Finds or creates the datasource user for an external identity provider login, then syncs the
 * user's groups and attributes. FinalizeUser creates a user when the result carries the marker ID.
 * Otherwise it looks the user up by ID and falls back to a lookup by name. Each path leaves the
 * resolved user in session.User, which the later steps test. Group sync follows the result's sync
 * method, and user creation depends on the datasource's SSO default groups.
 */
using Meldanix.Common;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Security;
using Meldanix.Core.Data;
using Meldanix.Data.Legacy;
using UserGroupSyncMethod = Meldanix.Authentication.UserGroupSyncMethod;
using MeldanixErrorCodes = Meldanix.Common.Core.MeldanixErrorCodes;
using MeldanixErrorCodeIndexes = Meldanix.Common.Core.MeldanixErrorCodeIndexes;


namespace Meldanix.Core.Authentication {
    internal class IdPExternalProviderUserFinalizer : CoreAuthnResultUserFinalizer {

        /// <summary>
        /// An OnBaseUserId equal to this value sends FinalizeUser down the user-creation path
        /// instead of a lookup.
        /// </summary>
        private const long CreateUserMarkerId = -17;

        internal IdPExternalProviderUserFinalizer()
            : base("Authentication.IdPExternalProviderUserFinalizer", new UserNameMatch(), new UserGroupNameMatch()) {
		}

        protected IdPExternalProviderUserFinalizer(string classname, IUserMatchingStrategy userMatcher, IRoleMatchingStrategy roleMatcher)
			: base(classname, userMatcher, roleMatcher) {
		}
		
		
		#region CoreAuthnResultUserFinalizer Protected Methods

        public override User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session session)
        {

            User onbaseUser = null;

            Log(nameof(FinalizeUser), $"result.OnBaseUserId: {result.OnBaseUserId}");
            if(result.OnBaseUserId == CreateUserMarkerId) {
                //The user needs to be created....
                Log(nameof(FinalizeUser), "Creating new user.");
                // A blank or whitespace datasource name falls back to the foreign user name.
                var userName = string.IsNullOrWhiteSpace(result.OnBaseUserName) ? result.ForeignUserName : result.OnBaseUserName;
                Log(nameof(FinalizeUser), "New username is '" + userName + "'");

                createNewUser(userName, result.UserType, session, out onbaseUser);
            } else {
                Log(nameof(FinalizeUser), $"User Id is {result.OnBaseUserId}. Searching for user by Id.");

                var dao = new UserDataAccess(session.DataSourceName);

                //Need to have the session dependent on the onbaseUser for AutogroupSync
                onbaseUser = dao.GetUserByID(result.OnBaseUserId);
                Log(nameof(FinalizeUser), "Query returned " + (onbaseUser == null ? "null" : "user '" + onbaseUser.Name + "'") + ".");
                // A deleted user found by ID ends finalization at once with null, which skips the
                // name fallback, result.User and group sync.
                if (onbaseUser != null && onbaseUser.Settings.DeletedUser) {
                    Log(nameof(FinalizeUser), $"User with id {onbaseUser.ID} is a deleted user.");
                    onbaseUser = null;
                    return onbaseUser;
                }
                session.User = onbaseUser;
            }

            Log(nameof(FinalizeUser), "session.User is " + ((session.User == null) ? "null" : "not null"));
            // session.User is null here only when the ID lookup found nobody. The name lookup then
            // takes the first non-deleted user in the returned list, or null if every match is
            // deleted or none exist.
            if(session.User == null) {

                var dao = new UserDataAccess(session.DataSourceName);
                Log(nameof(FinalizeUser), $"Searching for users with username '{result.OnBaseUserName}' and user type {result.UserType}.");
                UserList users = dao.GetUsersByName(result.OnBaseUserName, result.UserType);
                Log(nameof(FinalizeUser), $"Got {users.Count} users by username '{result.OnBaseUserName}' and user type {result.UserType}. Looping through them.");
                foreach (var u in users)
                {
                    Log(nameof(FinalizeUser), $"user id {u.ID}, user name {u.Name}. Deleted User? {u.Settings.DeletedUser}");
                    //skip the deleted users
                    if (u.Settings.DeletedUser) continue;

                    onbaseUser = u;
                    break;
                }
                Log(nameof(FinalizeUser), "Completed looping through users.");
                Log(nameof(FinalizeUser), "User is " + (onbaseUser?.Name ?? "null"));
                session.User = onbaseUser;
            }
            Log(nameof(FinalizeUser), "Setting result.User to " + (onbaseUser?.Name ?? "null"));
            // result.User is set on every path that reaches this line, null included.
            result.User = onbaseUser;

            Log(nameof(FinalizeUser), "session.User is " + (session?.User?.Name ?? "null"));
            // Group sync and the attribute update run only for a resolved user; at this point
            // onbaseUser and session.User are the same object.
            if(session.User != null) {
                Log(nameof(FinalizeUser), "Synching User Groups");
                SyncUserGroups(token, result, session);
                UpdateOnBaseUserAttributes(onbaseUser, result);
            }
            Log(nameof(FinalizeUser), "Returning " + (onbaseUser?.Name ?? "null"));
            return onbaseUser;
        }

        /// <summary>
        /// AutoSync hands over to directory-service sync only when the datasource is configured for
        /// it. ForeignRolesWithNoMatchingEntitlementToRemove runs the base sync without throwing
        /// and removes every unmatched group. Any other method leaves groups untouched.
        /// </summary>
        protected virtual void SyncUserGroups(IdPToken token, CoreAuthnResult result, Session session)
        {
            Log(nameof(SyncUserGroups), $"User Group Sync Method: {result.UserGroupSyncMethod}");
            var shouldSync = DirectoryServiceSyncBehavior.ShouldSync(result.Datasource);
            Log(nameof(SyncUserGroups), $"Is Directory Service Authentication configured on datasource {result.Datasource}? (Should Sync?): {shouldSync}");

            if (result.UserGroupSyncMethod == UserGroupSyncMethod.AutoSync && shouldSync)
            {
                DirectoryServiceSyncBehavior.SyncProperties(token, session, session.User);
            }
            else if (result.UserGroupSyncMethod == UserGroupSyncMethod.ForeignRolesWithNoMatchingEntitlementToRemove)
            {
                SyncUserGroups(session, session.User, result, false, true);
            }
        }


        #endregion
		
		
		#region Private Methods
		
		/// <summary>
		/// Creates the user only if at least one SSO default group still exists, skipping default
		/// entries whose group ID is missing from the datasource. With none left it throws
		/// AuthenticationException before any user is created. Otherwise the new user becomes
		/// session.User and is added to every collected group.
		/// </summary>
		private void createNewUser(string userName, UserType type, Session session, out User user) {

            Log(nameof(createNewUser), "attempting to create new user with userName " + userName);
            using (session.Security.OverrideAdministrationServiceDefaultSecurity()) {
				
				// Loaded without the cache so the group IDs are checked against the current
				// datasource state.
				UserGroupList allGroups = UserGroup.GetUserGroupsNoCache(session.DataSourceName);
				
				UserGroupList userGroupsToAdd = new UserGroupList();
				
				// pick up the SSO default user groups
                SSODefaultUserGroupList ssoUserGroups = SSODefaultUserGroup.GetSSODefaultUserGroups(session.DataSourceName);
                Log(nameof(createNewUser), $"Got {ssoUserGroups.Count} default sso user groups. Looping through them.");
                foreach (var ssoDefaultUserGroup in ssoUserGroups)
				{
                    Log(nameof(createNewUser), $"ssoDefaultUserGroup id {ssoDefaultUserGroup.UserGroupID}");
					
					UserGroup defaultUserGroup = allGroups.Find(ssoDefaultUserGroup.UserGroupID);

                    Log(nameof(createNewUser), "defaultUserGroup was " + (defaultUserGroup == null ? "not" : "") + " found");
					//Add the group only if it exist
					if(defaultUserGroup != null) {
						userGroupsToAdd.Add(defaultUserGroup);
					}
				}

                Log(nameof(createNewUser), $"userGroupsToAdd.Count: {userGroupsToAdd.Count}");
				
				if (userGroupsToAdd.Count > 0) {
					AdministrationServices.IAdministrationService administrationService = session.GetAdministrationService();
					
					var newUserProperties = new NewUserPropertiesDefault(userName, "ntpassword");
					
					newUserProperties.AutoCreatedOnFirstLogin = true;
					newUserProperties.UserType = type;
					
					System.Collections.Generic.Dictionary<User.NamedLicense, Result> licenseResults;
					user = administrationService.CreateUser(newUserProperties, out licenseResults);
					
					// set current user profiles
					session.User = user;
					
					administrationService.AddToUserGroups(user, userGroupsToAdd);
				} else {
					throw new AuthenticationException((long)(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication_AuthenticationProfileNotFound)),
					                                  "Failed to connect. User '" + userName + "' does not belong to any groups.");
				}
			}
		}
		
		
		#endregion
		
	}
}

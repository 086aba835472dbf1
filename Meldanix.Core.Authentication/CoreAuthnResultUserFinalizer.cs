/*
 * Turns a successful authentication result into a datasource user and keeps that user's group
 * membership in line with the roles the identity provider reported. FinalizeUser unwraps the IdP
 * token and hands its result to a subclass, which decides how to find or create the user. Group
 * work goes through the injected role matcher. FindMatchingUserGroups fills its AllUserGroups and
 * MatchedUserGroups, and the create, remove and add steps read those lists afterwards, so matching
 * must run first on each path. Each administration call runs inside the security override scope.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Meldanix.Authentication;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Core.AdministrationServices;
using Meldanix.Core.Data;
using Meldanix.Core.Audit;
using Meldanix.Core.Security;
using Meldanix.Data.Legacy;


namespace Meldanix.Core.Authentication {
	public abstract class CoreAuthnResultUserFinalizer : IUserFinalizationStrategy {
		
		protected IRoleMatchingStrategy RoleMatcher { get; private set; }
		protected IUserMatchingStrategy UserMatcher { get; private set; }
		/// <summary>
		/// Logging target built from the class name the subclass passes in; Log forwards every
		/// message to it.
		/// </summary>
		protected ExternalSecurityProfile profiler;
		
		protected CoreAuthnResultUserFinalizer(string classname, IUserMatchingStrategy userMatcher, IRoleMatchingStrategy rolematcher) {
			profiler = new ExternalSecurityProfile(classname, string.Empty);
			UserMatcher = userMatcher;
			RoleMatcher = rolematcher;
		}
		
		/// <summary>
		/// Entry point of the strategy interface. A token that is not an IdP token, or whose
		/// context data is not IdP context data, gets an ArgumentException. Otherwise the
		/// authentication result the token carries goes to the subclass overload.
		/// </summary>
		public User FinalizeUser(CoreAccessToken token, UserType type, Session session) {

			if(!(token is IdPToken idpToken)) {
				throw new ArgumentException("token is not an IdP Token.", nameof(token));
			}

			if(!(idpToken.ContextData is IdPContextData contextData)) {
				throw new ArgumentException("token context data is not IdP Context Data.", nameof(contextData));
			}

			return FinalizeUser(idpToken, contextData.Result, type, session);
		}
		
		public abstract User FinalizeUser(IdPToken token, CoreAuthnResult result, UserType type, Session sesison);
		
		/// <summary>
		/// Creates the user on first login. If no datasource group matches a foreign role, the
		/// precheck throws before anything is created. On success the new user becomes session.User
		/// and is also stored on data.User for the caller; the user is not added to any group here.
		/// </summary>
		protected User TryCreateUser(Session session, CoreAuthnResult data) {
			using(session.Security.OverrideAdministrationServiceDefaultSecurity()) {
				
				// Must run first because it fills the role matcher lists that the precheck reads.
				UserCreationPrechecks(session, data);
				
				Log(nameof(TryCreateUser), "User '" + data.OnBaseUserName + "' is logging into datasource for the first time. Creating new datasource user.");
				
				NewUserPropertiesDefault newUserProperties = new NewUserPropertiesDefault(data.OnBaseUserName, "ntpassword");
				
				newUserProperties.UserType = data.UserType;
				newUserProperties.AutoCreatedOnFirstLogin = true;

				Log(nameof(TryCreateUser), "Creating new user with real name '" + data.RealName + "'.");
				newUserProperties.RealName = data.RealName;
				
				Log(nameof(TryCreateUser), "Creating new user with email address '" + data.EmailAddress + "'.");
				newUserProperties.EmailAddress = data.EmailAddress;
				
				// A null or empty security ID is left unset instead of being written to the new
				// user.
				if(!String.IsNullOrEmpty(data.ADSecurityId)) {
					newUserProperties.SecurityID = data.ADSecurityId;			
				}
				
				var administrationService = session.GetAdministrationService();
				
				Dictionary<User.NamedLicense, Result> licenseResults;
				
				var user = administrationService.CreateUser(newUserProperties, out licenseResults);
				
				// set current user profiles
				session.User = user;
				
				// store this user for the caller later
				data.User = user;
				
				return user;
			}
		}
		
		/// <summary>
		/// Overridable check run before user creation. Example: foreign roles {"Clerks"} with no
		/// datasource group the matcher accepts leave MatchedUserGroups at zero, and the
		/// AuthenticationException names the login method through loginMethod.
		/// </summary>
		protected virtual void UserCreationPrechecks(Session session, CoreAuthnResult data) {

			FindMatchingUserGroups(session, data.ForeignRoles);
			
			if(RoleMatcher.MatchedUserGroups.Count == 0) {
				throw new AuthenticationException((long)(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication_AuthenticationProfileNotFound)),
				                                  "Failed to connect. User '" + data.OnBaseUserName + "' does not belong to any group that exists in both " + loginMethod(data.Method) + " and datasource.");
			}
		}
		
		protected void Log(string method, string message) {
			profiler.Log(method, message);
		}

		/// <summary>
		/// Copies the real name and email from the result only when the value is not blank and
		/// differs ignoring case, so "jane doe" against a stored "Jane Doe" counts as unchanged and
		/// is kept. Save runs at the end whether or not anything changed.
		/// </summary>
		protected virtual void UpdateOnBaseUserAttributes(User onbaseUser, CoreAuthnResult result)
        {
            // Update user's real name and email address attributes based on what is returned within the authentication request result (as set
            // in the authentication configuration with idPAttributes element).
            if(!string.IsNullOrWhiteSpace(result.RealName)
               && !string.Equals(onbaseUser.RealName, result.RealName, StringComparison.InvariantCultureIgnoreCase)) {
                onbaseUser.RealName = result.RealName;
                Log(nameof(UpdateOnBaseUserAttributes), $"Updated user's real name to '{result.RealName}'.");
            } else {
                Log(nameof(UpdateOnBaseUserAttributes), $"User's real name is unchanged; still '{onbaseUser.RealName}'.");
            }

            if(!string.IsNullOrWhiteSpace(result.EmailAddress)
               && !string.Equals(onbaseUser.EmailAddress, result.EmailAddress, StringComparison.InvariantCultureIgnoreCase)) {
                onbaseUser.EmailAddress = result.EmailAddress;
                Log(nameof(UpdateOnBaseUserAttributes), $"Updated user's email address to '{result.EmailAddress}'.");
            } else {
                Log(nameof(UpdateOnBaseUserAttributes), $"User's email address is unchanged; still '{onbaseUser.EmailAddress}'.");
            }

            onbaseUser.Save();
        }

        /// <summary>
        /// Brings the user's groups in line with the foreign roles in three steps: match, remove
        /// stale groups, then add missing matched groups. With throwIfNoMatchingGroupsFound set and
        /// no matched group found, it saves a login-failure audit entry and throws
        /// AuthenticationException. Removals made before that point are not undone.
        /// </summary>
        protected virtual void SyncUserGroups(Session session, User user, CoreAuthnResult result, bool throwIfNoMatchingGroupsFound, bool alwaysRemoveAllGroups) {

			
			FindMatchingUserGroups(session, result.ForeignRoles);
			
			UserGroupList currentUserGroups = TryRemoveGroupsFromUser(session, user, RoleMatcher.MatchedUserGroups, alwaysRemoveAllGroups);

			// TryAddGroupsToUser returns true when at least one matched group was found, even if
			// the user already belonged to all of them, so the negation means no match at all.
			bool matchedUserGroupsToNoForeignRoles = !TryAddGroupsToUser(session, RoleMatcher.AllUserGroups, RoleMatcher.MatchedUserGroups, currentUserGroups, user);
			
			if(throwIfNoMatchingGroupsFound && matchedUserGroupsToNoForeignRoles) {
				var entry = AuditEntry.NewEntry<LogSecurityItem.LoginFailureImproperPermissions>(session);
				entry.UserName = user.Name;
				entry.Save();
				
				throw new AuthenticationException((long)(MeldanixErrorCodes.GetHRESULT(MeldanixErrorCodeIndexes.Authentication_AuthenticationProfileNotFound)),
				                                  "Failed to connect. User '" + user.Name + "' does not belong to any group that exists in both " + loginMethod(result.Method) + " and datasource.");
			}
		}
		
		/// <summary>
		/// Refreshes the matcher state for this call, then logs the foreign roles and all
		/// datasource groups.
		/// </summary>
		protected void FindMatchingUserGroups(Session session, IEnumerable<string> foreignRoles) {
			
			RoleMatcher.MatchRoleIdentifiersToOnBaseGroups(session.DataSourceName, foreignRoles);
			
			printForeignRoles(foreignRoles);
			printOnBaseGroups(RoleMatcher.AllUserGroups);
		}
		
		/// <summary>
		/// Builds a readable name for error messages: "LDAP" or "Active Directory" when the flag
		/// tests against those method combinations succeed, otherwise the enum value's own name.
		/// </summary>
		static string loginMethod(AuthenticationMethod method) {
			
			if((AuthenticationMethod.Delegated_ExternalProviderLDAP | AuthenticationMethod.Logon_LDAP).IsFlagSet(method)) {
				
				return "LDAP";

			} else if((AuthenticationMethod.Delegated_ExternalProviderAD | AuthenticationMethod.Windows_KerberosAD).IsFlagSet(method) || 
				      (AuthenticationMethod.Delegated_ExternalProviderAD | AuthenticationMethod.Windows_ActiveDirectory).IsFlagSet(method)) {
				
				return "Active Directory";
				
			} else {

				return method.ToString();
			}
		}

		
		/// <summary>
		/// Removes groups the user holds that are not in the matched list, but only when
		/// alwaysRemove is true or the group's options carry RemoveAuthGroups. Returns the user's
		/// groups after removal, which the add step uses to skip memberships that already exist.
		/// </summary>
		protected virtual UserGroupList TryRemoveGroupsFromUser(Session session, User user, UserGroupList matchedUserGroups, bool alwaysRemove) {

			using (session.Security.OverrideAdministrationServiceDefaultSecurity()) {
				
				var administrationService = session.GetAdministrationService();
				
				// set current user profiles
				session.User = user;
				
				Log(nameof(TryRemoveGroupsFromUser), "User '" + user.Name + "' exists in datasource. Confirming current user group assignments are still valid.");

				// Reloads first so the comparison uses stored membership, not a cached list.
				user.ReloadUserGroups();
				
				var currentuserGroups = user.GetUserGroups();
				
				var removeThese = new UserGroupList();
				
				// find the groups this user is currently a member of that no longer map to Foreign roles
				// only look at groups that have AllowAutoRemoveFromGroups checked, we don't want to remove
				// any group that the user was added to manually
				
				foreach(UserGroup group in currentuserGroups) {
					
					if(!matchedUserGroups.Contains(group)) {
						
						if(alwaysRemove || ((User.PasswordOptions)group.PasswordOptions).IsFlagSet(User.PasswordOptions.RemoveAuthGroups)) {

							Log(nameof(TryRemoveGroupsFromUser), "User '" + user.Name + "' is in datasource user group '" + group.Name + "' but is not in a corresponding foreign role. Removing user from the datasource user group.");

							removeThese.Add(group);
						}
					}
				}
				
				// remove the out of date user groups
				
				if(removeThese.Count > 0) {
					
					administrationService.RemoveFromUserGroups(user, removeThese);
					
					// reload updated list of users for use later
					
					user.ReloadUserGroups();
					
					// Reloaded again so the returned list no longer holds the removed groups.
					currentuserGroups = user.GetUserGroups();
				}
				
				return currentuserGroups;
			}
		}
		
		/// <summary>
		/// Walks every datasource group and acts only on those in the mapped list. The user is
		/// added to each one missing from currentUserGroups, with one administration call per
		/// group.
		/// </summary>
		protected virtual bool TryAddGroupsToUser(Session session, UserGroupList allOnBaseUserGroups, UserGroupList mappedUserGroups, UserGroupList currentUserGroups, User user) {

			using (session.Security.OverrideAdministrationServiceDefaultSecurity()) {

				var administrationService = session.GetAdministrationService();
				
				bool addedToUserGroup = false;
				
				foreach(UserGroup group in allOnBaseUserGroups) {
					
					if(mappedUserGroups.Contains(group)) {
						
						Log(nameof(TryAddGroupsToUser), "Group '" + group.Name + "' was matched to a foreign role for user.");
						
						addedToUserGroup = true;
						
						if(currentUserGroups.Contains(group)) {
							
							Log(nameof(TryAddGroupsToUser), "'" + user.Name + " is already a member of group '" + group.Name + "'.");
							
						} else {
							
							Log(nameof(TryAddGroupsToUser), "'" + user.Name + " is not already a member of group '" + group.Name + "'. Adding user to group.");
							
							// we add the user to any of the matched Foreign Roles that didn't already exist in the currentuserGroups.
							UserGroupList foreignGroup = new UserGroupList();
							foreignGroup.Add(group);
							administrationService.AddToUserGroups(user, foreignGroup);
						}
					}
				}
				
				return addedToUserGroup;
			}
		}
		
		/// <summary>
		/// Logs the count, and logs the role list only when it is non-empty; the first role lands
		/// on the same line as the prefix.
		/// </summary>
		private void printForeignRoles(IEnumerable<string> foreignRoles) {
			
			int counter = 0;
			StringBuilder builder = new StringBuilder("Found foreign groups: ");
			
			foreach(string foreignRole in foreignRoles) {
				builder.AppendLine(foreignRole);
				++counter;
			}
			
			Log(nameof(printForeignRoles), $"Number of found foreign groups: '{counter}'.");
			
			if(counter > 0) {
				Log(nameof(printForeignRoles), builder.ToString());
			}
		}
		
		private void printOnBaseGroups(UserGroupList allOnBaseUserGroups) {
			
			int counter = 0;
			StringBuilder builder = new StringBuilder("Found datasource user groups: ");
			
			foreach(UserGroup userGroup in allOnBaseUserGroups) {
				builder.AppendLine(userGroup.Name);
				++counter;
			}
			
			Log(nameof(printOnBaseGroups), $"Number of found datasource user groups: '{counter}'.");
			
			if(counter > 0) {
				Log(nameof(printOnBaseGroups), builder.ToString());
			}
		}
	}
}

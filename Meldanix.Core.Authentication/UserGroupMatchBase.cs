/*
 * Shared base for role matchers. Each call reloads all datasource groups without the cache and
 * resets the matched list before the subclass hook fills it, so both lists reflect only the latest
 * call.
 */
using System.Collections.Generic;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
	
	public abstract class UserGroupMatchBase : IRoleMatchingStrategy	{
		
		public UserGroupList MatchedUserGroups {get; private set;}
		
		public UserGroupList AllUserGroups {get; private set;}
		
		public void MatchRoleIdentifiersToOnBaseGroups(string datasource, IEnumerable<string> roleIdentifiers) {
			
			AllUserGroups = UserGroup.GetUserGroupsNoCache(datasource);
			MatchedUserGroups = new UserGroupList();
			
			matchRoleIdentifiersToOnBaseUserGroups(datasource, roleIdentifiers);
		}
		
		protected abstract void matchRoleIdentifiersToOnBaseUserGroups(string datasource, IEnumerable<string> roleIdentifiers);
	}
}

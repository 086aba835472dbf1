/*
 * Role matcher that never matches, so MatchedUserGroups stays empty after each call while the base
 * still loads AllUserGroups.
 */
using System.Collections.Generic;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
	
	public sealed class NoUserGroupMatch : UserGroupMatchBase	{
		
		protected override void matchRoleIdentifiersToOnBaseUserGroups(string datasource, IEnumerable<string> roleIdentifiers) {
			
		}

        private readonly ILoggingSink loggingSink = new ExternalSecurityProfile(nameof(NoUserGroupMatch), "");
	}
}

/*
 * Matches datasource groups to foreign roles by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
    public sealed class UserGroupNameMatch : UserGroupMatchBase
    {
        private readonly ILoggingSink loggingSink = new ExternalSecurityProfile(nameof(UserGroupNameMatch), "");
		
        protected override void matchRoleIdentifiersToOnBaseUserGroups(string datasource, IEnumerable<string> roleIdentifiers) {
			
            var roleMatch = new List<string>(roleIdentifiers);

            foreach(var group in AllUserGroups) {
                // Group "Managers" matches role "managers". Each group is added at most once
                // because the loop runs over groups, not roles, and a group with no matching role
                // is skipped.
                var role = roleMatch.Find(role1 => string.Equals(role1, group.Name, StringComparison.OrdinalIgnoreCase));
                if(string.IsNullOrWhiteSpace(role)) continue;

                MatchedUserGroups.Add(group);
                loggingSink.Log($"{nameof(UserGroupNameMatch)}.{nameof(MatchRoleIdentifiersToOnBaseGroups)}", $"OnBase group '{group.Name}' matched to foreign role '{role}'.");
            }
		}
	}
}

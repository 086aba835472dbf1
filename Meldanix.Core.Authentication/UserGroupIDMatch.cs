/*
 * Matches role identifiers, read as numeric group IDs, against all datasource groups.
 */
using System.Collections.Generic;
using Meldanix.Core.Security;

namespace Meldanix.Core.Authentication
{
	
	public sealed class UserGroupIDMatch : UserGroupMatchBase
	{
		protected override void matchRoleIdentifiersToOnBaseUserGroups(string datasource, IEnumerable<string> roleIdentifiers) {
			
			var ids = new List<long>();
			
			foreach(string roleName in roleIdentifiers) {
				long id;
				// Identifiers that don't parse as a long are dropped, so for {"12", "Admins"} only
				// 12 is looked up.
				if(long.TryParse(roleName, out id)) {
					ids.Add(id);
				}
			}
			
			foreach(long id in ids) {
				var group = AllUserGroups.Find(id);
				// IDs with no matching group are logged and skipped.
				if (group != null) {
                    loggingSink.Log(
                        "UserGroupIdMatcher",
                        $"Stored ID '{id}' matched to group '{group.Name}'.");
                    MatchedUserGroups.Add(group);
				} else {
                    loggingSink.Log(
	                    "UserGroupIdMatcher",
	                    $"Stored ID '{id}' not found in database.");
				}
			}
		}

        private readonly ILoggingSink loggingSink = new ExternalSecurityProfile(nameof(UserGroupIDMatch), "");
	}
}

/*
 * Chooses the password or PIN policy for a user from the policy IDs of the user's groups, where a
 * group without an override contributes the system default. A single ID of 0 selects the legacy
 * password rules. Otherwise the stored policy with the highest priority among the IDs is fetched,
 * retrying with the default alone before falling back. The returned policy always gets
 * account-state rules appended.
 */
using System;
using System.Collections.Generic;
using Schema = FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
	public class PolicyLoader
	{
		private string _dataSourceName;

		public Policy LoadUserPasswordPolicy(User user)
		{
			Policy policy = null;
			long defaultPasswordPolicy = SystemProperties.GetSystemProperties(_dataSourceName).PasswordPolicyID;
			HashSet<long> uniquePolicies = new HashSet<long>();
			UserGroupList userGroups = null;
			// A null user leaves userGroups null, so the legacy branch builds only the system-wide
			// rules.
			if (user != null)
			{
				Data.UserDataAccess da = new Data.UserDataAccess(_dataSourceName);
				userGroups = da.GetUserGroupsForUser(user.ID);
				foreach (UserGroup group in (ICollection<UserGroup>)userGroups)
				{
					if (group.PasswordPolicyOverride != 0)
						uniquePolicies.Add(group.PasswordPolicyOverride);
					else
						uniquePolicies.Add(defaultPasswordPolicy);
				}
			}

			// With no user or no groups, only the default ID is considered.
			if (uniquePolicies.Count == 0)
				uniquePolicies.Add(defaultPasswordPolicy);
			if (uniquePolicies.Count == 1 && uniquePolicies.Contains(0))	//legacy rules
			{
				policy = new LegacyPolicy(_dataSourceName, userGroups);
			}
			else
			{
				IPolicyAccess policyAccess = PolicyAccessRegistry.Instance.GetService().Create(_dataSourceName);
				policy = policyAccess.GetHighestPriortyPolicy(uniquePolicies);
				// For example, a default of 0 and an override of 5 give {5, 0}. That is not
				// legacy, and if nothing is found the default is already in the set, so the legacy
				// policy is used.
				if (policy == null && !uniquePolicies.Contains(defaultPasswordPolicy))
				{
					//fall back to the system default policy.
					uniquePolicies.Clear();
					uniquePolicies.Add(defaultPasswordPolicy);
					policy = policyAccess.GetHighestPriortyPolicy(uniquePolicies);
				}
				if (policy == null)
				{
					policy = new LegacyPolicy(_dataSourceName, userGroups);
				}
			}

			// These are appended after the policy's own rules, to whichever policy was chosen,
			// legacy or stored.
			policy.AddRule(new DeletedUserRule());
			policy.AddRule(new DisablePswdChangeRule());
			policy.AddRule(new SystemLockoutRule());
			policy.AddRule(new ExpiredAccountRule());
			policy.AddRule(new ForcedExpirationRule());

			return policy;
		}

		public Policy LoadDefaultPasswordPolicy()
		{
			return LoadUserPasswordPolicy(null);
		}

		public Policy LoadUserPINPolicy(User user)
		{
			Policy policy = null;

			/* No Legacy PIN Policy. */
			var systemDataAccess = Core.Data.SystemDataAccessRegistry.Instance.GetService().Create(_dataSourceName);
			Schema.licensetable licenseTable = null;
			Schema.systemtable systemTable = null;
			Schema.systemtableex systemTableEx = null;

			systemDataAccess.GetSystemTables(ref systemTable, ref systemTableEx, ref licenseTable);
			// The default PIN policy comes from systemtableex, which the ref call above fills.
			long defaultPINPolicy = systemTableEx.pinpolicynum;
			HashSet<long> uniquePolicies = new HashSet<long>();

			Data.UserDataAccess da = new Data.UserDataAccess(_dataSourceName);
			// user is dereferenced here, so this method needs a non-null user.
			UserGroupList userGroups = da.GetUserGroupsForUser(user.ID);
			foreach (UserGroup group in (ICollection<UserGroup>)userGroups)
			{
				if (group.PINPolicyOverride != 0)
					uniquePolicies.Add(group.PINPolicyOverride);
				else
					uniquePolicies.Add(defaultPINPolicy);
			}

			if (uniquePolicies.Count == 0)
				uniquePolicies.Add(defaultPINPolicy);

			// A lone ID of 0 skips the lookup and yields an empty Policy below.
			if ((uniquePolicies.Count != 1) || (uniquePolicies.Contains(0) == false))	//new rules
			{
				IPolicyAccess policyAccess = PolicyAccessRegistry.Instance.GetService().Create(_dataSourceName);
				policy = policyAccess.GetHighestPriortyPolicy(uniquePolicies);
				if (policy == null && !uniquePolicies.Contains(defaultPINPolicy))
				{
					//fall back to the system default policy.
					uniquePolicies.Clear();
					uniquePolicies.Add(defaultPINPolicy);
					policy = policyAccess.GetHighestPriortyPolicy(uniquePolicies);
				}
			}
			if (policy == null)
			{
				policy = new Policy();
			}

			// Only three account rules are added here; PIN policies get no expired-account or
			// forced-expiration rule.
			policy.AddRule(new DeletedUserRule());
			policy.AddRule(new DisablePswdChangeRule());
			policy.AddRule(new SystemLockoutRule());

			return policy;
		}

		public PolicyLoader(string dataSourceName)
		{
			this._dataSourceName = dataSourceName;
		}
	}
}

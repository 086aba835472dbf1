/*
 * Converts stored rule records into rules and nests every CharQuotaRule under the policy's
 * QuotaCountRule, taking them off the top-level list.
 */
using System.Collections.Generic;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.PasswordPolicy
{
	public class StandardPolicy : PersistentPolicy
	{
		public StandardPolicy(pswdpolicy policy, pswdruleList rules) : base(policy)
		{
			QuotaCountRule quotaRule = null;
			foreach (pswdrule rul in rules)
			{
				// Records for which Rule.Create returns null are skipped; if there are several
				// quota rules, the last one wins.
				Rule covrul = Rule.Create(rul);
				if (covrul != null)
				{
					_rules.Add(covrul);
				}
				QuotaCountRule qcrule = covrul as QuotaCountRule;
				if (qcrule != null)
				{
					quotaRule = qcrule;
				}
			}

			if (quotaRule != null)
			{
				List<CharQuotaRule> quotas = new List<CharQuotaRule>();
				foreach (Rule rule in _rules)
				{
					CharQuotaRule cqRule = rule as CharQuotaRule;
					if (cqRule != null)
					{
						quotaRule.Add(cqRule);
						quotas.Add(cqRule);
					}
				}
				// Removal waits until after the loop because changing _rules while enumerating it
				// would throw.
				foreach (Rule cqMovingRule in quotas)
				{
					_rules.Remove(cqMovingRule);
				}
			}
		}
	}
}

/*
 * Locks out an account whose last login is more than the configured number of days ago, tagging
 * the exception with the idle-account reason.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Enumerations;
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class LockoutIdleAccountRule : LockoutDetectionRule
	{
		public LockoutIdleAccountRule() : base(RuleType.PSWDRULE_LOCKOUT_IDLE_ACCOUNT)
		{
		}

		public override void Evaluate(LockoutDetectionRule.Context ctx)
		{
			// The anonymous and system-workflow special users are never locked for idleness.
			if ((ctx._subject.Usernum != Convert.ToInt64(SpecialUserID.Anonymous)) && (ctx._subject.Usernum != Convert.ToInt64(SpecialUserID.SystemWorkflow)))
			{
				if (!BelviZaEmptyTime.IsBelviZaNull(ctx._subject.LastLogin.Date))
				{
					// Whole calendar days count: with a count of 30, 31 days since the last login
					// locks the account and 30 does not.
					if ((ctx._dbnow.Date - ctx._subject.LastLogin.Date).Days > dataObject.pswdcount)
					{
						throw new PolicyException(PolicyErrorCode.ACCOUNTLOCKOUT, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount))
						{
							_lockoutreason = AccountLockoutReason.ACCTLOCKOUT_IDLE_ACCOUNT
						};
					}
				}
			}
		}
	}
}

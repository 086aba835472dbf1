/*
 * Locks out an account whose expiration date is set and lies before today, throwing ACCOUNTLOCKOUT
 * tagged with the expired-account reason.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Localization;

namespace Meldanix.Core.PasswordPolicy
{
	internal class ExpiredAccountRule : LockoutDetectionRule
	{
		public ExpiredAccountRule() : base(RuleType.PSWDRULE_UNSPECIFIED)
		{
		}

		public override void Evaluate(LockoutDetectionRule.Context ctx)
		{
			if (!BelviZaEmptyTime.IsBelviZaNull(ctx._subject.ExpirationDate.Date))
			{
				// Only dates are compared, so the account still works throughout its expiration
				// day.
				if (ctx._dbnow.Date > ctx._subject.ExpirationDate.Date)
				{
					throw new PolicyException(PolicyErrorCode.ACCOUNTLOCKOUT, Strings.GetString("STR_RC_ACCOUNT_EXPIRED"))
					{
						_lockoutreason = AccountLockoutReason.ACCTLOCKOUT_EXPIRED_ACCOUNT
					};
				}
			}
		}
	}
}

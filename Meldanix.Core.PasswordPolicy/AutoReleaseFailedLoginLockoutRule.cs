/*
 * Blocks a login while a lockout caused by too many failed logins is younger than the configured
 * count in minutes, throwing ACCOUNTLOCKED with the minutes left; lockouts for other reasons, and
 * windows that have run out, pass without throwing.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class AutoReleaseFailedLoginLockoutRule : ExistingLockoutRule
	{
		public AutoReleaseFailedLoginLockoutRule() : base(RuleType.PSWDRULE_AUTO_RELEASE_FAILED_LOGIN_LOCKOUT, AccountLockoutReason.ACCTLOCKOUT_TOO_MANY_FAILED_LOGIN)
		{
		}

		public override void Evaluate(ExistingLockoutRule.Context ctx)
		{
			if ((ctx._subject.IsUserLockedOut) && (ctx._subject.LockoutReason == AccountLockoutReason.ACCTLOCKOUT_TOO_MANY_FAILED_LOGIN))
			{
				TimeSpan timeSinceLockout = ctx._dbnow - ctx._subject.LockoutTime;
				TimeSpan lockoutDuration = TimeSpan.FromMinutes(dataObject.pswdcount);
				if (timeSinceLockout < lockoutDuration)
				{
					TimeSpan remainingLockoutTime = lockoutDuration - timeSinceLockout;
					// With a count of 30 and 10 min 30 s elapsed, the 19 min 30 s left plus 59 s
					// is 20 min 29 s, which the long cast truncates to 20.
					remainingLockoutTime += TimeSpan.FromSeconds(59);               //round up (approximately) to the next whole minute.

					throw new PolicyException(PolicyErrorCode.ACCOUNTLOCKED, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), (long)remainingLockoutTime.TotalMinutes));
				}
			}
		}
	}
}

/*
 * Throws ACCOUNTLOCKED for any locked-out subject, regardless of lockout reason or elapsed time,
 * unlike the timed auto-release rule; LegacyPolicy always adds it.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal class ManualReleaseFailedLoginLockoutRule : ExistingLockoutRule
	{
		public ManualReleaseFailedLoginLockoutRule() : base(RuleType.PSWDRULE_MANUAL_RELEASE_FAILED_LOGIN_LOCKOUT, AccountLockoutReason.ACCTLOCKOUT_TOO_MANY_FAILED_LOGIN)
		{
		}

		public override void Evaluate(ExistingLockoutRule.Context ctx)
		{
			if (ctx._subject.IsUserLockedOut)
			{
				throw new PolicyException(PolicyErrorCode.ACCOUNTLOCKED, ctx._subject.GetErrorMessage((RuleType)Type));
			}
		}
	}
}

/*
 * Blocks every login with SYSTEMLOCKOUT while the system-wide lockout flag read by the context is
 * set, regardless of the subject.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal class SystemLockoutRule : ExistingLockoutRule
	{
		public SystemLockoutRule() : base(RuleType.PSWDRULE_UNSPECIFIED, AccountLockoutReason.ACCTLOCKOUT_SYSTEM_LOCKOUT)
		{
		}

		public override void Evaluate(ExistingLockoutRule.Context ctx)
		{
			if (ctx.IsSystemLockedout)
			{
				throw new PolicyException(PolicyErrorCode.SYSTEMLOCKOUT, "System lockout in effect.  Logins are disabled.");
			}
		}
	}
}

/*
 * Throws EXPIRED with a fixed English message whenever the subject is flagged for forced
 * expiration, whatever the policy's counts.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal class ForcedExpirationRule : ExpirationRule
	{
		public ForcedExpirationRule() : base(RuleType.PSWDRULE_UNSPECIFIED)
		{
		}

		public override void Evaluate(ExpirationRule.Context ctx)
		{
			if (ctx._subject.IsForcedExpiration)
				throw new PolicyException(PolicyErrorCode.EXPIRED, "Your password must be changed immediately");
		}
	}
}

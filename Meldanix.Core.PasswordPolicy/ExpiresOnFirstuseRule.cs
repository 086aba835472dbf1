/*
 * Forces an expired password on first use, throwing EXPIRED with the subject's message for this
 * rule type.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal class ExpiresOnFirstuseRule : ExpirationRule
	{
		public ExpiresOnFirstuseRule() : base(RuleType.PSWDRULE_EXPIREFIRSTUSE)
		{
		}

		public override void Evaluate(ExpirationRule.Context ctx)
		{
			if (ctx._subject.IsFirstUse)
				throw new PolicyException(PolicyErrorCode.EXPIRED, ctx._subject.GetErrorMessage((RuleType)Type));
		}
	}
}

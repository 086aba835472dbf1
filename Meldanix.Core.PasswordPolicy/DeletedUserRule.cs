/*
 * Rejects deleted users with ACCOUNTDELETED and a generic invalid-username message instead of a
 * rule-specific one.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal class DeletedUserRule : ExpirationRule
	{
		public DeletedUserRule() : base (RuleType.PSWDRULE_UNSPECIFIED)
		{
		}

		public override void Evaluate(ExpirationRule.Context ctx)
		{
			if (ctx._subject.IsUserDeleted)
			{
				throw new PolicyException(PolicyErrorCode.ACCOUNTDELETED, "Invalid username.");
			}
		}
	}
}

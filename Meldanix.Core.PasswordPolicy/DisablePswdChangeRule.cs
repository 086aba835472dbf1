/*
 * Rejects a change attempt with NORIGHTS when the subject's account does not allow password
 * changes; otherwise it returns quietly.
 */
using Meldanix;
using Meldanix.Core;
using Meldanix.Localization;

namespace Meldanix.Core.PasswordPolicy
{
	internal class DisablePswdChangeRule : ChangeAttemptRule
	{
		public DisablePswdChangeRule() : base(RuleType.PSWDRULE_UNSPECIFIED)
		{
		}

		public override void Evaluate(ChangeAttemptRule.Context ctx)
		{
			if (!ctx._subject.IsPswdChangeAllowed)
			{
				throw new PolicyException(PolicyErrorCode.NORIGHTS, Strings.GetString("STR_RC_PASSWORD_NOCHANGERIGHTS"));
			}
		}
	}
}

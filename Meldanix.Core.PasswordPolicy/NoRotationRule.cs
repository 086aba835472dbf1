/*
 * Rejects any new password the subject reports as used since a fixed early cutoff date. It uses
 * the date overload of HasPswdBeenUsed rather than a count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    class NoRotationRule : RotationRule
    {
        public NoRotationRule() : base(RuleType.PSWDRULE_NOROTATION)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
	        if (ctx._subject.HasPswdBeenUsed(ctx.NewPassword, new DateTime(1900, 01, 01)))
			{
				throw new PolicyException(PolicyErrorCode.RECENTLYUSED, ctx._subject.GetErrorMessage((RuleType)Type));
			}
	    }
    } // class NoRotationRule : RotationRule
} // namespace Meldanix.Core.PasswordPolicy

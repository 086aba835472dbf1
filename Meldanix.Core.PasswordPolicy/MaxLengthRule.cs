/*
 * Fails with TOOLONG when the new password is longer than pswdcount characters. A password of
 * exactly pswdcount characters passes, and the message is formatted with the limit.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class MaxLengthRule : ContentRule
    {
        public MaxLengthRule() : base(RuleType.PSWDRULE_MAXLENGTH)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            if (ctx.NewPassword.Length > dataObject.pswdcount)
            {
                throw new PolicyException(PolicyErrorCode.TOOLONG,
                                          string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
            }
        }
    } // class MaxLengthRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

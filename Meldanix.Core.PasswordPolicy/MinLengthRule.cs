/*
 * Fails with TOOSHORT when the new password has fewer than pswdcount characters. Exactly pswdcount
 * characters pass, and the message is formatted with the minimum.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    class MinLengthRule : ContentRule
    {
        public MinLengthRule() : base(RuleType.PSWDRULE_MINLENGTH)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            if (ctx.NewPassword.Length < dataObject.pswdcount)
            {
                throw new PolicyException(PolicyErrorCode.TOOSHORT,
                                          string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
            }
        }
    } // class MinLengthRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

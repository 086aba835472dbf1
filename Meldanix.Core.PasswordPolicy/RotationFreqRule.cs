/*
 * Rejects a new password found in the subject's history by the count overload of HasPswdBeenUsed
 * with pswdcount, and formats the message with that count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    class RotationFreqRule : RotationRule
    {
        public RotationFreqRule() : base(RuleType.PSWDRULE_ROTATIONFREQ)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            if (ctx._subject.HasPswdBeenUsed(ctx.NewPassword, dataObject.pswdcount))
            {
                throw new PolicyException(PolicyErrorCode.RECENTLYUSED,
                                          string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
            }
        }
    } // class RotationFreqRule : RotationRule
} // namespace Meldanix.Core.PasswordPolicy

/*
 * Rejects a password used within the last pswdcount days, counted back from the database time held
 * in the context.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    class ReuseFreqRule : RotationRule
    {
        public ReuseFreqRule() : base(RuleType.PSWDRULE_REUSEFREQ)
        {
        }
        public override void Evaluate(CompositionRule.Context ctx)
        {
            // With pswdcount 30 the cutoff is 30 days before _dbnow, so the result follows the
            // database clock, not the local one.
            DateTime dt = ctx._dbnow.AddDays(-dataObject.pswdcount);

            if (ctx._subject.HasPswdBeenUsed(ctx.NewPassword, dt))
            {
                throw new PolicyException(PolicyErrorCode.RECENTLYUSED,
                                          string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
            }
        }
    } // class ReuseFreqRule : RotationRule
} // namespace Meldanix.Core.PasswordPolicy

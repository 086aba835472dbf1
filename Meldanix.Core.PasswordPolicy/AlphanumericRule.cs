/*
 * Rejects a new password that holds any character that is neither a letter nor a digit, throwing
 * at the first one found. An empty password passes.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class AlphanumericRule : ContentRule
    {
        public AlphanumericRule() : base(RuleType.PSWDRULE_ALPHANUM_ONLY)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            string passwd = ctx.NewPassword;

            for (int i = 0; i < passwd.Length; i++)
            {
                // Char.IsLetterOrDigit accepts Unicode letters and digits, so spaces or
                // punctuation anywhere fail the rule.
                if (!Char.IsLetterOrDigit(passwd[i]))
                {
                    throw new PolicyException(PolicyErrorCode.ALPHANUMERIC, ctx._subject.GetErrorMessage((RuleType)Type));
                }
            }
        }
    } // class AlphanumericRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

/*
 * Rejects a password that contains a run of one repeated character longer than pswdcount, throwing
 * as soon as a run crosses the limit.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    class MaxRepeatRule : ContentRule
    {
        public MaxRepeatRule() : base(RuleType.PSWDRULE_MAXREPEAT)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            // cnt holds the length of the current run of identical characters ending at c.
            long cnt = 1;
            char c = '\0';

            string passwd = ctx.NewPassword;

            for (int i = 0; i < passwd.Length; i++)
            {
                char d = passwd[i];

                if (d == c)
                {
                    ++cnt;
                }
                else
                {
                    cnt = 1;
                }

                c = d;

                // Runs of exactly pswdcount pass. With pswdcount 2, "aaab" gives counts 1, 2, 3
                // and throws on the third 'a'. A pswdcount of 0 rejects any non-empty password.
                if (cnt > dataObject.pswdcount)
                {
                    throw new PolicyException(PolicyErrorCode.REPEATCHARACTERS,
                                              string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
                }
            }
        }
    } // class MaxRepeatRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

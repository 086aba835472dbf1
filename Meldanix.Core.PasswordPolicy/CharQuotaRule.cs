/*
 * Base for rules that demand a minimum count of one class of character. Subclasses supply the
 * class test and the error message, and Evaluate counts the matches against pswdcount.
 */
namespace Meldanix.Core.PasswordPolicy
{
    public abstract class CharQuotaRule : ContentRule
    {
        protected CharQuotaRule(RuleType type) : base(type)
        {
        }

        protected abstract bool IsType(char c);

        protected abstract string GenErrorMsg(PolicySubject subject);

        public override void Evaluate(CompositionRule.Context ctx)
        {
            long x = 0;
            string passwd = ctx.NewPassword;

            for (int i = 0; i < passwd.Length; i++)
            {
                char c = passwd[i];
                if (IsType(c))
                {
                    ++x;

                    // Scanning stops once the quota is met: with pswdcount 2 and LowercaseRule,
                    // "aB3c" reaches 2 at 'c'. A pswdcount of zero or less never throws, while an
                    // empty password fails any positive quota.
                    if (x >= dataObject.pswdcount)
                    {
                        break;
                    }
                }
            }

            if (x < dataObject.pswdcount)
            {
                throw new PolicyException(PolicyErrorCode.COMPOSITION, GenErrorMsg(ctx._subject));
            }
        }
    } // class CharQuotaRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

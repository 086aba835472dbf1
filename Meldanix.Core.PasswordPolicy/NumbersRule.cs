/*
 * Requires at least pswdcount digits through CharQuotaRule. Char.IsDigit accepts Unicode decimal
 * digits, and the message is formatted with the required count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class NumbersRule : CharQuotaRule
    {

        protected override bool IsType(char c)
        {
            return Char.IsDigit(c);
        }

        protected override string GenErrorMsg(PolicySubject subject)
        {
            return String.Format(subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount);
        }

        public NumbersRule() : base(RuleType.PSWDRULE_NUMBERS)
        {
        }
    } //class NumbersRule : CharQuotaRule
} // namespace Meldanix.Core.PasswordPolicy

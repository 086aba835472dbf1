/*
 * Requires at least pswdcount uppercase characters through CharQuotaRule. Char.IsUpper counts
 * Unicode uppercase letters, and the message is formatted with the required count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class UppercaseRule : CharQuotaRule
    {

        public UppercaseRule() : base(RuleType.PSWDRULE_UPPERCASE)
        {
        }

        protected override bool IsType(char c)
        {
            return Char.IsUpper(c);
        }

        protected override string GenErrorMsg(PolicySubject subject)
        {
            return String.Format(subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount);
        }
    } //class UppercaseRule : CharQuotaRule
} // namespace Meldanix.Core.PasswordPolicy

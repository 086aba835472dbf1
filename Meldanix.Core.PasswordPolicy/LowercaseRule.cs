/*
 * Requires at least pswdcount lowercase characters through CharQuotaRule. Char.IsLower counts
 * Unicode lowercase letters, and the message is formatted with the required count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class LowercaseRule : CharQuotaRule
    {

        public LowercaseRule() : base(RuleType.PSWDRULE_LOWERCASE)
        {
        }

        protected override bool IsType(char c)
        {
            return Char.IsLower(c);
        }

        protected override string GenErrorMsg(PolicySubject subject)
        {
            return String.Format(subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount);
        }
    } // class LowercaseRule : CharQuotaRule
} // namespace Meldanix.Core.PasswordPolicy

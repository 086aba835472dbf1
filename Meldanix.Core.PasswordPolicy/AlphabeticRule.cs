/*
 * Requires at least pswdcount letters through CharQuotaRule's counting loop. Char.IsLetter counts
 * any Unicode letter, and the error message is formatted with the required count.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class AlphabeticRule : CharQuotaRule
    {
        public AlphabeticRule() : base(RuleType.PSWDRULE_ALPHABETIC)
        {
        }

        protected override bool IsType(char c)
        {
            return Char.IsLetter(c);
        }

        protected override string GenErrorMsg(PolicySubject subject)
        {
            return String.Format(subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount);
        }
    } // class AlphabeticRule : CharQuotaRule
} // namespace Meldanix.Core.PasswordPolicy

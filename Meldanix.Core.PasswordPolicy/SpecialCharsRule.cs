/*
 * Requires at least pswdcount characters from a fixed punctuation set. Membership is a plain
 * IndexOf, and the message gets both the count and the set itself as format arguments.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
    public class SpecialCharsRule : CharQuotaRule
    {
        private static string _specialChars = "~`!@#$%^&*()_-+=[{]}\\|;:'\",<.>/?";

        protected override bool IsType(char c)
        {
            return _specialChars.IndexOf(c) != -1;
        }

        protected override string GenErrorMsg(PolicySubject subject)
        {
            return String.Format(subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount, _specialChars);
        }

        public SpecialCharsRule()
            : base(RuleType.PSWDRULE_SPECIALCHARS)
        {
        }
    } // class SpecialCharsRule : CharQuotaRule
} // namespace Meldanix.Core.PasswordPolicy

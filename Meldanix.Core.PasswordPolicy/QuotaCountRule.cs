/*
 * Passes when at least pswdcount of its sub-rules pass, so a policy can ask for, say, three of
 * four character classes.
 */
using System.Collections.Generic;

namespace Meldanix.Core.PasswordPolicy
{
    public class QuotaCountRule : ContentRule
    {
        /// <summary>
        /// Add accepts only CharQuotaRule, but QuotaRules exposes this list, so any ContentRule can
        /// be put into it.
        /// </summary>
        private List<ContentRule> _quotarules = new List<ContentRule>();

        public List<ContentRule> QuotaRules
        {
            get { return _quotarules; }
        }

        public QuotaCountRule()
            : base(RuleType.PSWDRULE_QUOTA_COUNT)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            long x = 0;

            foreach (var rule in _quotarules)
            {
                // Any exception from a sub-rule, policy or otherwise, only counts that rule as
                // failed. With pswdcount 3 and rules for lowercase, uppercase, digits and special
                // characters, "abC1" passes the first three and stops before the special check.
                try
                {
                    rule.Evaluate(ctx);
                    ++x;

                    if (x >= dataObject.pswdcount)
                    {
                        break;
                    }
                }
                catch (System.Exception)
                {
                }
            }

            // An empty list fails whenever pswdcount is above zero.
            if (x < dataObject.pswdcount)
            {
                throw new PolicyException(PolicyErrorCode.QUOTARULES,
                                          string.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
            }
        }

        public void Add(CharQuotaRule qr)
        {
            _quotarules.Add(qr);
        }

    } // class QuotaCountRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

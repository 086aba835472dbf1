using System;
using Meldanix.Localization;

namespace Meldanix.Core.PasswordPolicy
{
    class NoUsernameMatchRule : ContentRule
    {
        public NoUsernameMatchRule() : base(RuleType.PSWDRULE_NOMATCHUSERNAME)
        {
        }

        public override void Evaluate(CompositionRule.Context ctx)
        {
            // An empty or null user name skips the check.
            if(!String.IsNullOrEmpty(ctx._subject.UserName))
            {
				// The user name must not appear anywhere in the password, ignoring case under the
				// current culture. For example, user "bob" rejects "xBOB1".
				if(ctx.NewPassword.IndexOf(ctx._subject.UserName, StringComparison.CurrentCultureIgnoreCase) != -1)
				{
				    string str_pm_UsernameInPassword = ctx._subject.GetErrorMessage((RuleType)Type);
				    //Need to use a localized string, but must exclude from string extractor (throws exception when link is clicked), so need to do it here
					throw new PolicyException(PolicyErrorCode.SAMENAME, Strings.GetString(str_pm_UsernameInPassword));  
				}
			}
        }
    } // class NoUsernameMatchRule : ContentRule
} // namespace Meldanix.Core.PasswordPolicy

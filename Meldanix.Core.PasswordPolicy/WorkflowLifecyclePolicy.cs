namespace Meldanix.Core.PasswordPolicy
{
	/// <summary>
	/// This is a policy for Workflow Lifecycle, which generally means it has a
	/// default set of rules.
	/// </summary>
	public class WorkflowLifecyclePolicy : Policy
	{
		/// <summary>
		/// The minimum password characters are defaulted to 8
		/// </summary>
		/// <remarks>No default negative rules are covered in this policy for workflow lifecycle.</remarks>
		public WorkflowLifecyclePolicy()
		{
			// Fixed rules: at least 8 characters, no username, at most 2 repeats, and at least one
			// letter, digit, uppercase and lowercase character.
			Rule minLengthRule = new MinLengthRule();
			minLengthRule.Count = 8;
			AddRule(minLengthRule);

			Rule userNameMatchRule = new NoUsernameMatchRule();
			AddRule(userNameMatchRule);

			Rule maxRepeatRule = new MaxRepeatRule();
			maxRepeatRule.Count = 2;
			AddRule(maxRepeatRule);

			Rule alphabeticRule = new AlphabeticRule();
			alphabeticRule.Count = 1;
			AddRule(alphabeticRule);

			Rule numberedRule = new NumbersRule();
			numberedRule.Count = 1;
			AddRule(numberedRule);

			Rule upperRule = new UppercaseRule();
			upperRule.Count = 1;
			AddRule(upperRule);

			Rule lowerRule = new LowercaseRule();
			lowerRule.Count = 1;
			AddRule(lowerRule);
		}
	}
}

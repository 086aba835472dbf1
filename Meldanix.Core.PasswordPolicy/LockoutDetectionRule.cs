/*
 * Base for rules that detect a new lockout condition; the subclasses here throw ACCOUNTLOCKOUT
 * carrying a lockout reason.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal abstract class LockoutDetectionRule : Rule
	{
		public new class Context : RuleEvalContext
		{
			public Context(string dataSourceName, PolicySubject subject) : base(dataSourceName, subject)
			{
			}
		}

		public abstract void Evaluate(LockoutDetectionRule.Context ctx);

		protected LockoutDetectionRule(RuleType type) : base(type)
		{
		}
	}
}

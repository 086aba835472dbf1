/*
 * Base for rules checked when a password change is attempted; its own Context type matches its
 * Evaluate signature.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal abstract class ChangeAttemptRule : Rule
	{
		public new class Context : RuleEvalContext
		{
			public Context(string dataSourceName, PolicySubject subject) : base(dataSourceName, subject)
			{
			}
		}

		public abstract void Evaluate(ChangeAttemptRule.Context ctx);
		protected ChangeAttemptRule(RuleType type) : base(type)
		{
		}
	}
}

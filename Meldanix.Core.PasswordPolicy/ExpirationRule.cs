/*
 * Base for rules that check whether the current password has expired, each with its own Context
 * and Evaluate signature.
 */
namespace Meldanix.Core.PasswordPolicy
{
	internal abstract class ExpirationRule : Rule
	{
		public new class Context : RuleEvalContext
		{
			public Context(string dataSourceName, PolicySubject subject) : base(dataSourceName, subject)
			{
			}
		}

		public abstract void Evaluate(ExpirationRule.Context ctx);
		protected ExpirationRule(RuleType type) : base(type)
		{
		}
	}
}

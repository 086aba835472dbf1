/*
 * Base for rules that check a lockout already in force. Each subclass fixes the lockout reason it
 * concerns, and the Context reads the system-wide lockout flag once, when it is created.
 */
using System.Linq;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Data;

namespace Meldanix.Core.PasswordPolicy
{
	internal abstract class ExistingLockoutRule : Rule
	{
		private AccountLockoutReason _reason;

		public new class Context : RuleEvalContext
		{
			private bool _bSysLockout;

			public bool IsSystemLockedout
			{
				get
				{
					return _bSysLockout;
				}
			}

			public Context(string dataSourceName, PolicySubject subject) : base(dataSourceName, subject)
			{
				systemlockout systemlockout = NewDataOperation().Select<systemlockout>();
				if (systemlockout != null)
				{
					// Only bit 1 of the flags field counts; when the lookup returns null the flag
					// stays false.
					_bSysLockout = ((systemlockout.flags & 1) == 1);
				}
			}
		}

		public AccountLockoutReason LockoutReason
		{
			get
			{
				return _reason;
			}
		}

		public abstract void Evaluate(ExistingLockoutRule.Context ctx);

		protected ExistingLockoutRule(RuleType type, AccountLockoutReason reason) : base(type)
		{
			_reason = reason;
		}
	}
}

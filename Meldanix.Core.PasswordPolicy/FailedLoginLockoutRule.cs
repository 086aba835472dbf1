/*
 * Locks the account once the bad-password count reaches the configured threshold. Unlike the other
 * rule kinds it has no abstract base, so its Evaluate and Context are its own.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class FailedLoginLockoutRule : Rule
	{
		public new class Context : RuleEvalContext
		{
			public Context(string dataSourceName, PolicySubject subject) : base(dataSourceName, subject)
			{
			}
		}

		public void Evaluate(FailedLoginLockoutRule.Context ctx)
		{
			// The comparison is inclusive: with a threshold of 3, a count of 3 already throws.
			if (ctx._subject.BadPswdCount >= dataObject.pswdcount)
			{
				throw new PolicyException(PolicyErrorCode.ACCOUNTLOCKOUT, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount))
				{
					_lockoutreason = AccountLockoutReason.ACCTLOCKOUT_TOO_MANY_FAILED_LOGIN
				};
			}
		}

		public FailedLoginLockoutRule() : base(RuleType.PSWDRULE_FAILED_LOGIN_LOCKOUT)
		{
		}
	}
}

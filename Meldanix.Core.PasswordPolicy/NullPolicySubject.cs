/*
 * Policy subject with no account behind it. It reports no user name or number, not deleted, not
 * locked, change allowed, zero bad passwords and no password-history matches, so the account-state
 * and reuse checks do not reject it.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Core.PasswordPolicy
{
	internal class NullPolicySubject : PolicySubject
	{
		public override string UserName
		{
			get
			{
				return "";
			}
		}
		public override long Usernum
		{
			get
			{
				return 0;
			}
		}
		public override DateTime LastPswdChange
		{
			get
			{
				// The same fixed early date is returned for every date property; it is never later
				// than ChangeFreqRule's cutoff, so that check passes.
				return new DateTime(1964, 1, 1);
			}
		}
		public override DateTime LastLogin
		{
			get
			{
				return new DateTime(1964, 1, 1);
			}
		}
		public override long BadPswdCount
		{
			get
			{
				return 0;
			}
		}
		public override bool IsFirstUse
		{
			get
			{
				return false;
			}
		}
		public override bool IsForcedExpiration
		{
			get
			{
				return false;
			}
		}
		public override bool IsUserDeleted
		{
			get
			{
				return false;
			}
		}
		public override bool IsPswdChangeAllowed
		{
			get
			{
				return true;
			}
		}
		public override bool IsUserLockedOut
		{
			get
			{
				return false;
			}
		}
		public override AccountLockoutReason LockoutReason
		{
			get
			{
				return AccountLockoutReason.ACCTLOCKOUT_NONE;
			}
		}
		public override DateTime LockoutTime
		{
			get
			{
				return new DateTime(1964, 1, 1);
			}
		}

		public override bool HasPswdBeenUsed(string hashedPswd, long mostrecent)
		{
			return false;
		}

		public override bool HasPswdBeenUsed(string hashedPswd, DateTime sinceDate)
		{
			return false;
		}

		public override string GetErrorMessage(RuleType type)
		{
			// An empty message means rules that format it produce an empty exception text.
			return String.Empty;
		}

		public override DateTime ExpirationDate
		{
			get
			{
				return new DateTime(1964, 1, 1);
			}
		}

		/// <summary>
		/// Only the data source name is kept, by passing it to the base.
		/// </summary>
		public NullPolicySubject(string dataSourceName) : base(dataSourceName)
		{
		}
	}
}

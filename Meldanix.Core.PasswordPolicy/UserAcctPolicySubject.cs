/*
 * Adapts a User to the policy-subject interface for account-state properties such as name,
 * deletion, change rights, lockout and expiry; password history, login dates and counts are not
 * defined here.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	public abstract class UserAcctPolicySubject : PolicySubject
	{
		protected User _user;

		public override string UserName
		{
			get
			{
				return _user.Name;
			}
		}
		public override long Usernum
		{
			get
			{
				return _user.ID;
			}
		}
		public override bool IsUserDeleted
		{
			get
			{
				return _user.Settings.DeletedUser;
			}
		}
		public override bool IsPswdChangeAllowed
		{
			get
			{
				return !_user.Settings.DisableChangePassword;
			}
		}
		public override bool IsUserLockedOut
		{
			get
			{
				// A disabled user counts as locked out, and that is what the lockout rules read.
				return _user.IsDisabled;
			}
		}
		public override AccountLockoutReason LockoutReason
		{
			get
			{
				return _user.LockoutReason;
			}
		}
		public override DateTime LockoutTime
		{
			get
			{
				return _user.LockoutTime;
			}
		}
		public override DateTime ExpirationDate
		{
			get
			{
				// Accounts that never expire report a fixed early date instead of their stored
				// date.
				if (_user.DoesAccountExpire())
				{
					return _user.ExpirationDate;
				}
				else
				{
					return new DateTime(1964, 1, 1);
				}
			}
		}

		protected UserAcctPolicySubject(string dataSourceName, User user) : base(dataSourceName)
		{
			_user = user;
		}
	}
}

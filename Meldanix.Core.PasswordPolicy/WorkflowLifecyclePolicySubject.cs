/*
 * Supplies a subject built from just a user's name, so content rules such as the username check
 * can run without an account. Its account-state properties report values under which the deletion,
 * lockout and change-rights rules pass.
 */
using System;
using Meldanix.Types;

namespace Meldanix.Core.PasswordPolicy
{
	/// <summary>
	/// This PasswordPolicySubject is specifically for Workflow Lifecycle.
	/// </summary>
	/// <remarks>Workflow Lifecycle should use the same rules as everything else, but it does not have an account to delete or lock out.
	/// Therefore, this covers many subjects as always to return invalid values.</remarks>
	public class WorkflowLifecyclePolicySubject : PolicySubject
	{
		/// <summary>
		/// Read once at construction, so later changes to the User are not seen.
		/// </summary>
		private string _userName;

		public override string UserName
		{
			get
			{
				return _userName;
			}
		}
		/// <summary>
		/// Zero, whatever user was passed in.
		/// </summary>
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
		/// <summary>
		/// Always true, so DisablePswdChangeRule never rejects this subject.
		/// </summary>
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

		/// <summary>
		/// Both history checks report no match, so no reuse rule can fail here.
		/// </summary>
		public override bool HasPswdBeenUsed(string hashedPswd, long mostrecent)
		{
			return false;
		}

		public override bool HasPswdBeenUsed(string hashedPswd, DateTime sinceDate)
		{
			return false;
		}

		/// <summary>
		/// Maps seven content rule types to localized messages; any other type, including the
		/// account rules, gets the unspecified-error string.
		/// </summary>
		public override string GetErrorMessage(RuleType type)
		{
			switch (type)
			{
				case RuleType.PSWDRULE_MINLENGTH:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_ERRORPASSWORDTOOSHORT");
					}
				case RuleType.PSWDRULE_MAX_REPEAT:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_MAXREPEAT");
					}
				case RuleType.PSWDRULE_NO_USERMATCH:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_CANNOT_CONTAIN_USERNAME");
					}
				case RuleType.PSWDRULE_ALPHABETIC:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_TOO_FEW_ALPHA");
					}
				case RuleType.PSWDRULE_NUMERIC:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_TOO_FEW_NUMERIC");
					}
				case RuleType.PSWDRULE_LOWERCASE:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_TOO_FEW_LOWERCASE");
					}
				case RuleType.PSWDRULE_UPPERCASE:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_PASSWORD_TOO_FEW_UPPERCASE");
					}
				// An unlisted type raises no error, so a newly added rule still gets a message.
				default:
					{
						return Meldanix.Localization.Strings.GetString("STR_RC_UNSPECIFIEDERROR");
					}
			}
		}

		/// <summary>
		/// Returns the same fixed early date as the other date properties.
		/// </summary>
		public override DateTime ExpirationDate
		{
			get
			{
				return new DateTime(1964, 1, 1);
			}
		}

		/// <summary>
		/// user must be non-null, and only its name is read.
		/// </summary>
		public WorkflowLifecyclePolicySubject(string dataSourceName, User user) : base(dataSourceName)
		{
			_userName = user.Name;
		}
	}
}

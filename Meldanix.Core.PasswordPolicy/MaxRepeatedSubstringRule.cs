/*
 * Rejects a new password that shares a run of characters longer than the configured count with the
 * old password, ignoring case. An empty old password, or a count of zero or less, skips the check.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class MaxRepeatedSubstringRule : ContentRule
	{
		public MaxRepeatedSubstringRule() : base (RuleType.PSWDRULE_MAX_REPEATED_SUBSTRING)
		{
		}

		/// <summary>
		/// Returns how many leading characters the two strings share, stopping at the first
		/// mismatch or at the end of the shorter string.
		/// </summary>
		private long CommonSubstrLen(string str1, string str2)
		{
			long len = 0;
			for (int i = 0; i < str1.Length && i < str2.Length; i++)
			{
				if (str1[i] != str2[i])
				{
					break;
				}
				len++;
			}
			return len;
		}

		public override void Evaluate(CompositionRule.Context ctx)
		{
			if (!String.IsNullOrEmpty(ctx.OldPassword))
			{
				if (dataObject.pswdcount > 0)
				{
					long commonsubstr = 0;
					string oldPswd = ctx.OldPassword.ToUpper();
					// Trying every pair of suffixes finds the longest common substring, and both
					// loops stop once the limit is exceeded; with a count of 4, SUMMER21 against
					// SUMMER22 shares 7 and throws.
					while (!String.IsNullOrEmpty(oldPswd) && commonsubstr <= dataObject.pswdcount)
					{
						string newPswd = ctx.NewPassword.ToUpper();
						while ((!String.IsNullOrEmpty(newPswd)) && (commonsubstr <= dataObject.pswdcount))
						{
							long seqlen = CommonSubstrLen(oldPswd, newPswd);
							if (seqlen > commonsubstr)
								commonsubstr = seqlen;
							newPswd = newPswd.Substring(1);
						}
						oldPswd = oldPswd.Substring(1);
					}
					if (commonsubstr > dataObject.pswdcount)
					{
						throw new PolicyException(PolicyErrorCode.SUBSTRINGTOOLONG, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
					}
				}
			}
		}
	}
}

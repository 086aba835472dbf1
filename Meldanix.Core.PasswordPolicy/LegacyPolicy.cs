/*
 * Builds a rule set from the system properties and, when given, the user's groups. The length
 * limits and the manual-release lockout rule are always added, and failed-login lockout only for a
 * nonzero threshold. Group settings are merged so the strictest wins: option flags are OR-ed,
 * history days take the maximum, and expiration takes the smallest positive value.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class LegacyPolicy : Policy
	{
		public LegacyPolicy(string dataSourceName, UserGroupList grps)
		{
			SystemProperties systemProperties = SystemProperties.GetSystemProperties(dataSourceName);
			Rule minlenrule = new MinLengthRule();
			minlenrule.Count = systemProperties.MinPasswordLength;
			AddRule(minlenrule);
			minlenrule = new MaxLengthRule();
			minlenrule.Count = systemProperties.MaxPasswordLength;
			AddRule(minlenrule);
			AddRule(new ManualReleaseFailedLoginLockoutRule());
			// A zero threshold adds no rule, because FailedLoginLockoutRule with a count of 0
			// would fire on any nonnegative bad count.
			if (systemProperties.BadLoginThreshold != 0)
			{
				minlenrule = new FailedLoginLockoutRule();
				minlenrule.Count = systemProperties.BadLoginThreshold;
				AddRule(minlenrule);
			}
			if (grps != null)
			{
				User.PasswordOptions passwordOptions = User.PasswordOptions.None;
				long pswdHistoryDays = 0;
				// 99999 is the starting value; if no group sets a positive expiration below it, no
				// expiration rule is added. Groups with 90, 0 and 60 give 60.
				long pswdExpMax = 99999;
				foreach (UserGroup group in grps)
				{
					passwordOptions |= (User.PasswordOptions)group.PasswordOptions;
					pswdHistoryDays = Math.Max(pswdHistoryDays, group.PasswordHistoryDays);
					if (group.PasswordExpires > 0)
						pswdExpMax = Math.Min(pswdExpMax, group.PasswordExpires);
				}
				if ((passwordOptions & User.PasswordOptions.Alphanumeric) != 0)
					AddRule(new AlphanumericRule());
				if ((passwordOptions & User.PasswordOptions.Max2Repeat) != 0)
				{
					minlenrule = new MaxRepeatRule();
					minlenrule.Count = 2;
					AddRule(minlenrule);
				}
				if ((passwordOptions & User.PasswordOptions.NoUserName) != 0)
					AddRule(new NoUsernameMatchRule());
				if ((passwordOptions & User.PasswordOptions.ExpiresFirstUse) != 0)
					AddRule(new ExpiresOnFirstuseRule());
				// PreventReuse takes precedence, and history days are used only when it is not
				// set.
				if ((passwordOptions & User.PasswordOptions.PreventReuse) != 0)
					AddRule(new NoRotationRule());
				else if (pswdHistoryDays > 0)
				{
					minlenrule = new ReuseFreqRule();
					minlenrule.Count = pswdHistoryDays;
					AddRule(minlenrule);
				}
				if (pswdExpMax != 99999)
				{
					minlenrule = new ExpirationFreqRule();
					minlenrule.Count = pswdExpMax;
					AddRule(minlenrule);
				}
			}
		}

		/// <summary>
		/// With no groups, only the system-wide rules are built.
		/// </summary>
		public LegacyPolicy(string dataSourceName) : this(dataSourceName, null)
		{
		}
	}
}

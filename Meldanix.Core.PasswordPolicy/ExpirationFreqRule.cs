/*
 * Expires a password once its last change date is older than the configured number of days,
 * comparing calendar dates only.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class ExpirationFreqRule : ExpirationRule
	{
		public ExpirationFreqRule() : base(RuleType.PSWDRULE_EXPIRATIONFREQ)
		{
		}

		public override void Evaluate(ExpirationRule.Context ctx)
		{
			// Counts of 1460000 or more turn the check off.
			if (dataObject.pswdcount < 1460000L)
			{
				DateTime lastChanged = ctx._dbnow.AddDays(-dataObject.pswdcount);
				if (ctx._subject.LastPswdChange.Date < lastChanged.Date)
				{
					throw new PolicyException(PolicyErrorCode.EXPIRED, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
				}
			}
		}
	}
}

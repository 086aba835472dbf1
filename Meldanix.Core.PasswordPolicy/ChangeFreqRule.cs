/*
 * Rejects a password change made within the configured number of hours since the last change,
 * throwing CHANGETOOFREQ.
 */
using System;

namespace Meldanix.Core.PasswordPolicy
{
	internal class ChangeFreqRule : ChangeAttemptRule
	{
		public ChangeFreqRule() : base(RuleType.PSWDRULE_CHANGEFREQ)
		{
		}

		public override void Evaluate(ChangeAttemptRule.Context ctx)
		{
			// With 24 hours at noon, a change made at 13:00 the day before is later than the
			// cutoff of noon that day, so it is rejected.
			DateTime lastChanged = ctx._dbnow.AddHours(-dataObject.pswdcount);
			if (ctx._subject.LastPswdChange > lastChanged)
			{
				throw new PolicyException(PolicyErrorCode.CHANGETOOFREQ, String.Format(ctx._subject.GetErrorMessage((RuleType)Type), dataObject.pswdcount));
			}
		}
	}
}

/*
 * A daily timer that fires after its time of day has passed, on days that the timer's date rules
 * accept.
 */
using System;

namespace Meldanix.Core.Timers
{
	internal class RecurringDayTimer : TimerBase
	{
		public RecurringDayTimer(TimerInfo info,Server server,Registration registration) : base(info,server,registration)
		{			
		}

		#region TimerBase Overriden Methods
		protected override bool Evaluate(DateTime now)
		{
            var nowDate = now.Date;
            var lastRunDate = Info.LastRun.Date;

            bool sameDate = nowDate == lastRunDate;
			bool execute=false;
			// It runs when bit 0 of the flags is set or the last run was on another date; hhMM
			// turns 14:05 into 1405 to compare with TimeOfDay. Bit 0 is cleared and saved before
			// it returns true.
			if ((Info.TimerFlags & 0x01)==1 || sameDate==false)
			{
				int hhMM=now.Hour*100 + now.Minute;
				if (hhMM>=Info.TimeOfDay)
				{
					if (Info.ShouldExecute(now))
					{
						Info.TimerFlags=(int)((uint)Info.TimerFlags & 0x8FFFFFFEu);
						DataAccess da=new DataAccess(this.registration.Info.DataSource);
						da.UpdateTimerFlag(Info.DataObject);
						execute=true;
					}
				}
			}

			return execute;
		}
		#endregion

	}
}

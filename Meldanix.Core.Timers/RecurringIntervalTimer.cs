/*
 * A timer that fires when more than its interval has passed since the last execution and the
 * timer's date rules and open windows allow it.
 */
using System;

namespace Meldanix.Core.Timers
{
	internal class RecurringIntervalTimer : TimerBase
	{
		public RecurringIntervalTimer(TimerInfo info,Server server,Registration registration) : base(info,server,registration)
		{			
		}

		#region TimerBase Overriden Methods
		protected override bool Evaluate(DateTime now)
		{
			long interval=Info.Interval;
			IntervalUnit unit=Info.Unit;
			double xx=0;
			// The interval is converted to seconds, so 5 Minute gives 300. An unlisted unit leaves
			// 0, so any positive elapsed time passes.
			switch (unit)
			{
				case IntervalUnit.Second: xx=interval;break;
				case IntervalUnit.Minute: xx=interval*60;break;
				case IntervalUnit.Hour: xx=interval*60*60;break;
				case IntervalUnit.Day: xx=interval*60*60*24;break;
			}
	        TimeSpan timeSpan=now-LastExecutionTime;
			double elapsed=timeSpan.TotalSeconds;
			return (elapsed>xx && Info.ShouldExecute(now,registration.Info));
		}
		#endregion
	}
}

/*
 * Wraps one timer-window row and decides whether a given moment falls inside that window.
 * TimerInfo.ShouldExecute loads a timer's windows through DataAccess and calls IsOpen on each;
 * that check passes when any window is open or when there are none. IsOpen checks the day-of-week
 * mask, then the hhmm time range, then the day, month and year fields, and returns false at the
 * first mismatch. GenerateName builds a readable name from the same mask and times.
 * TimerWindowList removes entries by ID rather than by reference.
 */
using Schema = FenteLor;
using System;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix;

namespace Meldanix.Core.Timers
{
	public class TimerWindow : DataObjectContainer<Schema.timerwindow>, IDataIndexedById,ICoreObjectIndexedById
    {
		public TimerWindow()
		{
		}

		/// <summary>
		/// Calls the GetTimerWindows overload that takes no where clause, whereas TimerInfo filters
		/// on its own timer number.
		/// </summary>
		public static TimerWindowList GetTimerWindows(string dsn) 
		{
			var da = new DataAccess(dsn);
			return da.GetTimerWindows();
		}

		/// <summary>
		/// Example: Mon and Wed with 900 to 1700 gives "mon-wed-900-1700".
		/// </summary>
		public void GenerateName(out string timerWindowName)
		{
			timerWindowName=string.Empty;
			// Bits are tested from Sunday through Saturday, so day prefixes always come out in
			// week order. An empty mask leaves only the two times, as in "900-1700".
			int dayOfWeek=(int)this.DaysOfWeek;

			//Sunday
			if ((dayOfWeek & 0x01)==0x01)
				timerWindowName=timerWindowName+"sun-";
			//Monday
			if ((dayOfWeek & 0x02)==0x02)
				timerWindowName=timerWindowName+"mon-";
			//Tuesday
			if ((dayOfWeek & 0x04)==0x04)
				timerWindowName=timerWindowName+"tue-";
			//Wednesday
			if ((dayOfWeek & 0x08)==0x08)
				timerWindowName=timerWindowName+"wed-";
			//Thursday
			if ((dayOfWeek & 0x10)==0x10)
				timerWindowName=timerWindowName+"thu-";
			//Friday
			if ((dayOfWeek & 0x20)==0x20)
				timerWindowName=timerWindowName+"fri-";
			//Saturday
			if ((dayOfWeek & 0x40)==0x40)
				timerWindowName=timerWindowName+"sat-";

			// Times are written as plain decimal numbers without padding, so 08:30 stored as 830
			// appears as "830".
			long minutes=this.StartMinutes;
				timerWindowName=timerWindowName+Convert.ToString(minutes,10);
			timerWindowName=timerWindowName+"-";
			minutes=this.EndMinutes;
			timerWindowName=timerWindowName+Convert.ToString(minutes,10);
		}

		public long ID
		{
			get{ return this.dataObject.timerwindownum;}
		}

		public long TimerNum
		{
			get{ return this.dataObject.timerinfonum;}
		}

		public DaysOfWeek DaysOfWeek
		{
			get{ return (DaysOfWeek)this.dataObject.dayofweek;}
		}

		public long StartMinutes
		{
			get{ return this.dataObject.startminutes;}
		}

		public long EndMinutes
		{
			get{ return this.dataObject.endminutes;}
		}

		public long TimerDay
		{
			get{ return this.dataObject.timerday;}
		}

		public long TimerMonth
		{
			get{ return this.dataObject.timermonth;}
		}

		public long TimerYear
		{
			get{ return this.dataObject.timeryear;}
		}

		public long TimerAdjustment
		{
			get{ return this.dataObject.timeradjustment;}
		}
		
		/// <summary>
		/// The same 0-as-wildcard rules as TimerInfo.ShouldExecute, without the business-day shift.
		/// </summary>
		public bool IsOpen(DateTime testDateTime)
		{
            if (this.DaysOfWeek != 0)
            {
                var dow = testDateTime.DayOfWeek;
                // DayOfWeek runs from Sunday 0 to Saturday 6. A Wednesday gives 2^3 = 8, the same
                // 0x08 bit that GenerateName reads.
                int testDayOfWeek = (int)(Math.Pow(2, (int)dow));
                int daysOfWk = (int)this.DaysOfWeek;
                if ((daysOfWk & testDayOfWeek) == 0)
                    return false;
            }
            // Times are compared as hhmm (14:05 becomes 1405), inclusive at both ends. An
            // EndMinutes of 0 or less means no time limit.
            if (EndMinutes > 0)
            {
                int time = testDateTime.Hour * 100 + testDateTime.Minute;
                // With StartMinutes 900 and EndMinutes 1700, 8:59 gives 859 and is rejected, while
                // 17:00 gives 1700 and passes.
                if (time < StartMinutes)
                    return false;
                if (time > EndMinutes)
                    return false;
            }

            if (TimerDay!=0)
            {
                if (TimerDay != testDateTime.Day) return false;
            }
            if (TimerMonth!=0)
            {
                if (TimerMonth != testDateTime.Month) return false;
            }
            if (TimerYear!=0)
            {
                if (TimerYear != testDateTime.Year) return false;
            }
			return true;
		}
	}


	public class TimerWindowList :  DataObjectList<TimerWindow>
	{
		public TimerWindowList()
		{
		}

		/// <summary>
		/// Removes by ID, so a different instance with the same ID gets removed.
		/// </summary>
		public override bool Remove(TimerWindow ti)
		{
			return this.Remove(ti.ID);
		}

		public bool Remove(long id)
		{
			TimerWindow tw=this.Find(id);
			return base.Remove(tw);
		}
	}
}

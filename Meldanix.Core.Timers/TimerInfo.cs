/*
 * Wraps one timer row so that its columns read as typed properties, and statistics and flags write
 * back into the same row object. ShouldExecute tests a date against the timer's day-of-week mask,
 * its fixed day, month and year, and an optional business-day adjustment. When a registration is
 * given, it also checks the timer's windows, which are loaded once from that data source.
 * TimerInfoList builds wrappers from a list of rows and finds or removes them by ID.
 */
using Schema = FenteLor;
using System;
using System.Collections.Generic;
using Meldanix;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Common.Core.Utility;

namespace Meldanix.Core.Timers
{
	public class TimerInfo :	MarshalByRefObject, IDataIndexed, IDataIndexedById, ICoreObjectIndexedById, IDataIndexedByName, ICoreObjectIndexedByName, ICoreObjectIndexed
    {
		#region Fields
		private Schema.timerinfo dataObject;
        /// <summary>
        /// Loaded on first use and then reused for the life of the instance, whatever data source
        /// later calls pass.
        /// </summary>
        private TimerWindowList _timerWindows=null;
		#endregion Fields

		#region Constructors

		internal TimerInfo( Schema.timerinfo info )
		{
			this.dataObject = info;
		}

		#endregion Constructors

		#region Properties

		public long ID
		{
			get { return this.dataObject.timerinfonum; }
		}

		public string Name
		{
			get { return this.dataObject.timerinfoname; }
		}

		public string ProcessorName
		{
			get { return this.dataObject.processorname; }
		}

		public TimerType TimerType
		{
			get { return (TimerType)this.dataObject.timertype; }
		}

		public long Interval
		{
			get { return this.dataObject.intervalcount; }
		}

		public IntervalUnit Unit
		{
			get { return (IntervalUnit)this.dataObject.intervalunit; }
		}

		public DaysOfWeek DaysOfWeek
		{
			get { return (DaysOfWeek)this.dataObject.dayofweek; }
		}

		public long TimeOfDay
		{
			get { return this.dataObject.timertime; }
		}

		public long AssignedWorkstationId
		{
			get { return this.dataObject.assignedwks; }
			set { this.dataObject.assignedwks = value; }
		}

		public DateTime LastRun
		{
			get { return this.dataObject.lastrun; }
			set { this.dataObject.lastrun = value; }
		}

		public DateTime LastReset
		{
			get { return this.dataObject.lastreset; }
			set { this.dataObject.lastreset = value; }
		}

		public long ExecutionCount
		{
			get { return this.dataObject.executioncount; }
			set { this.dataObject.executioncount = value; }
		}

		public long TotalRuntime
		{
			get { return this.dataObject.totalruntime; }
			set { this.dataObject.totalruntime = value; }
		}

		public long LastRuntime
		{
			get { return this.dataObject.lastruntime; }
			set { this.dataObject.lastruntime = value; }
		}

		public long MaxRuntime
		{
			get { return this.dataObject.maxruntime; }
			set { this.dataObject.maxruntime = value; }
		}

		public long TimerFlags
		{
			get { return this.dataObject.timerflags; }
			set { this.dataObject.timerflags = value; }
		}

		public long BusinessDayAdjustment
		{
			get { return this.dataObject.timeradjustment; }
		}

		public long TimerDay
		{
			get { return this.dataObject.timerday; }
		}

		public long TimerMonth
		{
			get { return this.dataObject.timermonth; }
		}

		public long TimerYear
		{
			get { return this.dataObject.timeryear; }
		}

		public DateTime ExpireDate
		{
			get { return this.dataObject.expiredate; }
		}

		public DateTime CreateDate
		{
			get { return this.dataObject.createdate; }
		}
		#endregion Properties

		#region Methods
        private TimerWindowList GetTimerWindows(string dataSourceName)
        {
            if (null==_timerWindows)
            {
                var da = new DataAccess(dataSourceName);
                var where = new WhereClause();
                where.Add((string)(DatabaseColumn)Schema.timerwindow.Columns.TIMERINFONUM, (object)this.ID);
                _timerWindows=da.GetTimerWindows(where);
            }
            return _timerWindows;
        }

		public bool ShouldExecute(DateTime testDateTime,RegistrationInfo regInfo)
		{
			var testDay=TimerDay;
			var testMonth=TimerMonth;
			var testYear=TimerYear;
			// A non-zero adjustment builds a target date from the configured day, month and year,
			// taking any zero part from testDateTime. It then moves the date off weekends, forward
			// when the adjustment is 1 and backward for any other value. For example, a configured
			// day 31 that falls on a Sunday, with any adjustment other than 1, becomes Friday the
			// 29th.
			if (dataObject.timeradjustment!=0)
			{
				var adjDate=testDateTime;
				int adjDay=testDateTime.Day;
				int adjMonth=testDateTime.Month;
				int adjYear=testDateTime.Year;
				if (TimerDay>0) adjDay=(int)TimerDay;
				if (TimerMonth>0) adjMonth=(int)TimerMonth;
				if (TimerYear>0) adjYear=(int)TimerYear;
				// The date string uses M/d/yyyy and is parsed with a culture set to that pattern,
				// so the result does not depend on the machine's culture.
				string shortDt=string.Format("{0}/{1}/{2}",adjMonth,adjDay,adjYear);
				var culture=CultureUtility.GetCulture("en-US");
				culture.DateTimeFormat.DateSeparator="/";
				culture.DateTimeFormat.ShortDatePattern="M/d/yyyy";
				// TimerDay -1 means the last day of the month: the first of the next month minus
				// one day, with December rolling into January of the next year.
				if (TimerDay==-1)
				{
					int t_year=adjYear;
					int t_month=adjMonth;
					int t_day=1;
					if (t_month<12) t_month++;
					else {
						t_month=1;
						t_year++;
					}
					shortDt=string.Format("{0}/{1}/{2}",t_month,t_day,t_year);
				}
				adjDate=Convert.ToDateTime(shortDt,culture.DateTimeFormat);
				if (TimerDay==-1) adjDate=adjDate.AddDays(-1);
				while (adjDate.DayOfWeek==DayOfWeek.Saturday || adjDate.DayOfWeek==DayOfWeek.Sunday)
				{
					if (dataObject.timeradjustment==1)
						adjDate=adjDate.AddDays(1);
					else
						adjDate=adjDate.AddDays(-1);
				}
				testDay=adjDate.Day;
				testMonth=adjDate.Month;
				testYear=adjDate.Year;
			}
			if (this.DaysOfWeek!=0)
			{
				var dow=testDateTime.DayOfWeek;
				// DaysOfWeek is a bit mask running from Sunday as 1 to Saturday as 64. Wednesday
				// gives 2^3 = 8, and that bit must be set in the mask.
				int testDayOfWeek=(int)(Math.Pow(2,(int)dow));
				int daysOfWk=(int)this.DaysOfWeek;
				if ((daysOfWk & testDayOfWeek)==0)
					return false;
			}
			// Zero means any value for the day, month or year; a non-zero part must equal the
			// tested date's.
			if (testDay!=0)
			{
                if (testDay != testDateTime.Day) return false;
			}
			if (testMonth!=0)
			{
                if (testMonth != testDateTime.Month) return false;
			}
			if (testYear!=0)
			{
                if (testYear != testDateTime.Year) return false;
			}
			// With a registration, at least one window must be open at the tested time, and a
			// timer with no windows is not restricted.
			if (regInfo!=null)
			{
				var found=false;
                var timerWindows = GetTimerWindows(regInfo.DataSource);
                foreach (var tw in timerWindows)
				{
					if (tw.IsOpen(testDateTime))
					{
						found=true;
						break;
					}
				}
                if (!found && timerWindows.Count > 0)
					return false;
			}

			return true;
		}

		public bool ShouldExecute(DateTime testDateTime)
		{
			return ShouldExecute(testDateTime,null);
		}

		#endregion Methods

		internal FenteLor.timerinfo DataObject
		{
			get { return this.dataObject; }
		}

	}

	/// <summary>
	/// A list of timer wrappers built one-to-one from data rows and searched by ID in order.
	/// </summary>
	public class TimerInfoList: List<TimerInfo>
	{
		public TimerInfoList()
		{
		}

		public TimerInfoList(Meldanix.Data.Legacy.DataObjectList<Schema.timerinfo> list)
		{
			foreach (Schema.timerinfo info in list)
			{
				var ti=new TimerInfo(info);
				this.Add(ti);
			}
		}

		/// <summary>
		/// When no entry has the id, List.Remove receives null; it removes a null entry if there is
		/// one and otherwise returns false.
		/// </summary>
		public bool Remove(long id)
		{
			TimerInfo ti=null;
			foreach (TimerInfo info in this)
			{
				if (info.ID==id)
				{
					ti=info;
					break;
				}
			}
			return this.Remove(ti);
		}

		/// <summary>
		/// Returns the first entry with the id, or null.
		/// </summary>
		public TimerInfo Find(long id)
		{
			foreach (TimerInfo info in this)
			{
				if (info.ID==id)
					return info;
			}
			return null;
		}
	}
}

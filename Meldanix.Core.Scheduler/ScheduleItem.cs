using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.ScheduleTypes;
using FenteLor;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler
{
	/// <summary>
	/// Base class for scheduled items
	/// </summary>
	public class ScheduleItem
	{
		/// <summary>
		/// Maps each recurrence kind to the class that implements it. A kind with no entry here has
		/// no implementing type to look up.
		/// </summary>
		internal static readonly Dictionary<ScheduleType, Type> _scheduleTypeClasses = new Dictionary<ScheduleType, Type>()
			{
				{ ScheduleType.EveryNMinutes,		typeof(EveryNMinutes) },
				{ ScheduleType.EveryNHours,			typeof(EveryNHours) },
				{ ScheduleType.EveryNDays,			typeof(EveryNDays) },
				{ ScheduleType.EveryNBusinessDays,	typeof(EveryNBusinessDays) },
				{ ScheduleType.SpecificDaysOfWeek,	typeof(SpecificDaysOfWeek) },
				{ ScheduleType.SpecificDaysOfMonth,	typeof(SpecificDaysOfMonth) },
				{ ScheduleType.SpecificWeekDaysOfMonth, typeof(SpecificWeekDaysOfMonth) },
				{ ScheduleType.SpecificDaysOfYear,	typeof(SpecificDaysOfYear) },
                { ScheduleType.SpecificDate,    typeof(SpecificDate) }
			};

		/// <summary>
		/// Only the interval-based kinds (minutes, hours, days, business days) accept execution
		/// windows. Calendar-specific kinds do not.
		/// </summary>
		internal static readonly Dictionary<ScheduleType, bool> _scheduleTypeSupportsExecutionWindows = new Dictionary<ScheduleType, bool>()
			{
				{ ScheduleType.EveryNMinutes,		true },
				{ ScheduleType.EveryNHours,			true },
				{ ScheduleType.EveryNDays,			true },
				{ ScheduleType.EveryNBusinessDays,	true },
                { ScheduleType.SpecificDaysOfWeek,	false },
				{ ScheduleType.SpecificDaysOfMonth,	false },
				{ ScheduleType.SpecificWeekDaysOfMonth,	false },
				{ ScheduleType.SpecificDaysOfYear,	false },
                { ScheduleType.SpecificDate,    false }
			};

		/// <summary>
		/// Days per month, indexed by month minus one. February is stored as 28, so callers must
		/// add the leap day themselves.
		/// </summary>
		protected static readonly int[] _daysInMonthCollection = { 31, 28, 31, 30, 31, 30, 31, 31, 30, 31, 30, 31 };

		private readonly object _lock = new object();
		protected scheduleitem dataObject;

		internal ScheduleItem(scheduleitem dataobject)
		{
			Guard.VerifyArgumentNotNull(dataobject, "dataobject");
			dataObject = dataobject;
		}

		internal ScheduleItem(ScheduleItem other)
		{
			// Takes the other item's data object as is, without the null check the other
			// constructor performs.
			this.DataObject = other.DataObject;
		}

		/// <summary>
		/// The unique identifier for the schedule, derived from the database
		/// </summary>
		internal long ScheduleID => dataObject.schedulenum;

		/// <summary>
		/// The type of the schedule
		/// </summary>
		internal ScheduleType ScheduleType => (ScheduleType)dataObject.scheduletype;

		/// <summary>
		/// Validates the repeat period for the schedule
		/// </summary>
		protected bool IsValidRepeatPeriod => dataObject.repeatperiod > 0;
		/// <summary>
		/// Validates that the execute at is a valid date
		/// </summary>
		protected bool IsValidExecuteAt => dataObject.executeat != BelviZaEmptyTime.Value;

		/// <summary>
		/// The underlying scheduleitem
		/// </summary>
		[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "Verified at constructor")]
		protected internal scheduleitem DataObject
		{
			get { return dataObject; }
			protected set { dataObject = value; }
		}

		/// <summary>
		/// When overridden in a derived class, attempts to calculate the next execution time for
		/// the schedule
		/// </summary>
		/// <param name="startingfrom">Starting point to consider the next execution</param>
		/// <param name="schedule">The schedule</param>
		/// <param name="nextexecution">The next execution date</param>
		/// <returns>true if a valid next execution was calculated</returns>
		internal virtual bool TryGetNextExecution(DateTime startingfrom, Schedule schedule, out DateTime nextexecution)
		{
			// The base class cannot compute executions, so every derived schedule type must
			// override this.
			throw new InvalidOperationException("ScheduleItem.TryGetNextExecution must be overridden in a derived class");
		}

		/// <summary>
		/// When overridden in a derived class, validates that the schedule item has valid
		/// information
		/// </summary>
		/// <param name="schedule">The schedule</param>
		/// <returns>true if the schedule item is valid</returns>
		protected virtual bool Validate(Schedule schedule)
		{
			throw new InvalidOperationException("ScheduleItem.Validate must be overridden in a derived class");
		}

		/// <summary>
		/// Returns a value indicating whether the specified year is a leap year
		/// </summary>
		/// <param name="year">Year</param>
		/// <returns>True if year is a leap year; otherwise, false.</returns>
		protected bool IsLeapYear(int year)
		{
			// This is the Gregorian rule: 2024 and 2000 are leap years, 1900 is not.
			return (year % 4) == 0 && (year % 100) != 0 || (year % 400) == 0;
		}

		/// <summary>
		/// Determines whether a schedule should execute on the specified day
		/// </summary>
		/// <param name="dayofmonth">Day of the month</param>
		/// <param name="lowdaysofmonthflags">Flag indicating which days of the month to execute, 01-15</param>
		/// <param name="highdaysofmonthflags">Flag indicating which days of the month to execute, 16-Last</param>
		/// <param name="islastday">Indicates whether the day is the last day of the month</param>
		/// <returns>true if it should execute</returns>
		protected bool ExecutesOnDayOfMonth(int dayofmonth, long lowdaysofmonthflags, long highdaysofmonthflags, bool islastday)
		{
			// Check the value of the 16th digit to determine whether to check the highdaysofmonth
			// value, or whether the day is the last day of the month
			bool retVal = false;
			// Day 16 and later, and the last day, read the high flags; days 1 to 15 read the low
			// flags. A zero or negative flags value never executes.
			long flags = (islastday || dayofmonth >= 16) ? highdaysofmonthflags : lowdaysofmonthflags;
			if (flags > 0)
			{
				if (islastday)
					retVal = flags.IsFlagSet(0x1L << (16 - 1));
				if (!retVal)
				{
					// The bit position is the day modulo 16. Day 5 uses bit 5 of the low flags.
					// Day 20 uses bit 4 (0x10) of the high flags. Day 31 uses bit 15, the same bit
					// as the last-day marker. The shift is done on an int, which is enough because
					// the position never exceeds 15.
					long bit = 0x1 << (dayofmonth % 16);
					retVal = flags.IsFlagSet(bit);
				}
			}
			return retVal;
		}

		public override string ToString()
		{
			// Formats as "id:kind", for example "42:EveryNDays".
			return string.Format("{0}:{1}", ScheduleID, ScheduleType);
		}
	}
}

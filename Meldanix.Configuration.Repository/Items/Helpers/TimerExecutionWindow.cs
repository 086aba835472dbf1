using Schema = FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Localization;
using Meldanix.Workflow;
using System;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
	/// <summary>
	/// Represents a Trigger Timer Execution Window.
	/// </summary>
	public class TimerExecutionWindow : IComparable<TimerExecutionWindow>, INotifyPropertyChanged
	{
		#region Fields

		private WFTimer _timer;
		private Schema.lctimerschedule _dataObject;
		private TimeSpan _startTime;
		private TimeSpan _endTime;

		#endregion

		#region Constructors

		internal TimerExecutionWindow(
			WFTimer timer,
			Schema.lctimerschedule dataObject)
		{
			_timer = timer;
			_dataObject = dataObject;
			// Times are stored as HHMM integers: 1730 becomes 17 hours and 30 minutes (1730 / 100
			// = 17, 1730 % 100 = 30).
			_startTime = new TimeSpan(OnBaseUtility.ConvertToInt32(dataObject.executionstart / 100), OnBaseUtility.ConvertToInt32(dataObject.executionstart % 100), 0);
			_endTime = new TimeSpan(OnBaseUtility.ConvertToInt32(dataObject.executionend / 100), OnBaseUtility.ConvertToInt32(dataObject.executionend % 100), 0);
		}
		#endregion

		#region Properties

		/// <summary>
		/// Gets the timer to which this execution window belongs.
		/// </summary>
		public WFTimer Timer
		{
			get
			{
				return _timer;
			}
		}

		/// <summary>
		/// Gets the data object on this item.
		/// </summary>
		internal Schema.lctimerschedule DataObject
		{
			get
			{
				return _dataObject;
			}
		}

		/// <summary>
		/// Gets the time this window is to start executing.
		/// </summary>
		public TimeSpan StartTime
		{
			get
			{
				return _startTime;
			}
		}

		/// <summary>
		/// Gets the time this window is to finish executing.
		/// </summary>
		public TimeSpan EndTime
		{
			get
			{
				return _endTime;
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Monday.
		/// </summary>
		public bool Monday
		{
			get
			{
				// executionday is a bit mask with one ExecutesOnFlags bit per weekday; any
				// combination, including none, is allowed.
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Monday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Tuesday.
		/// </summary>
		public bool Tuesday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Tuesday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Wednesday.
		/// </summary>
		public bool Wednesday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Wednesday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Thursday.
		/// </summary>
		public bool Thursday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Thursday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Friday.
		/// </summary>
		public bool Friday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Friday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Saturday.
		/// </summary>
		public bool Saturday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Saturday);
			}
		}

		/// <summary>
		/// Gets whether this execution window is configured to fire on Sunday.
		/// </summary>
		public bool Sunday
		{
			get
			{
				return _dataObject.executionday.IsFlagSet(ExecutesOnFlags.Sunday);
			}
		}

		/// <summary>
		/// Gets the text the user can see indicating what days this trigger is set to execute on.
		/// </summary>
		public string DaysToExecuteText
		{
			get
			{
				// Days are listed Monday to Sunday, comma-separated, with no separator before the
				// first; with no days set the text is empty.
				StringBuilder daysBuilder = new StringBuilder();
				if (Monday)
				{
					daysBuilder.Append(Strings.GetString("STR_RC_MON"));
				}
				if (Tuesday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_TUE"));
				}
				if (Wednesday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_WED"));
				}
				if (Thursday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_THU"));
				}
				if (Friday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_FRI"));
				}
				if (Saturday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_SAT"));
				}
				if (Sunday)
				{
					daysBuilder.AppendFormat("{0}{1}", daysBuilder.Length > 0 ? ", " : string.Empty, Strings.GetString("STR_RC_SUN"));
				}
				return daysBuilder.ToString();
			}
		}

		/// <summary>
		/// Gets the text the user can see indicating what the start time is set to.
		/// </summary>
		public string StartTimeText
		{
			get
			{
				// The time of day is shown through a DateTime on day one so it can be formatted
				// with the culture's short time pattern "t".
				return new DateTime(this.StartTime.Ticks).ToString("t");
			}
		}

		/// <summary>
		/// Gets the text the user can see indicating what the end time is set to.
		/// </summary>
		public string EndTimeText
		{
			get
			{
				return new DateTime(this.EndTime.Ticks).ToString("t");
			}
		}

		#endregion

		#region IItemDefinition Members

		/// <summary>
		/// Creates a deep copy of this execution window.
		/// </summary>
		/// <param name="forTimer">The timer instance to create the clone for.</param>
		/// <returns>A deep clone of this execution window.</returns>
		public TimerExecutionWindow Clone(WFTimer forTimer)
		{
			// A clone is a new window bound to forTimer with a fresh data object; the original
			// data object is not shared.
			return Create(forTimer, this.StartTime, this.EndTime, this.Monday, this.Tuesday, this.Wednesday, this.Thursday, this.Friday, this.Saturday, this.Sunday);
		}

		/// <summary>
		/// Creates a <see cref="TimerExecutionWindow"/> object.
		/// </summary>
		/// <param name="timer">The timer this timer window applies to.</param>
		/// <param name="startTime">Time of day to start execution of the timer.</param>
		/// <param name="endTime">Time of day to stop execution of the timer.</param>
		/// <param name="monday">Flag to indicate the timer should run on Monday.</param>
		/// <param name="tuesday">Flag to indicate the timer should run on Tuesday.</param>
		/// <param name="wednesday">Flag to indicate the timer should run on Wednesday.</param>
		/// <param name="thursday">Flag to indicate the timer should run on Thursday.</param>
		/// <param name="friday">Flag to indicate the timer should run on Friday.</param>
		/// <param name="saturday">Flag to indicate the timer should run on Saturday.</param>
		/// <param name="sunday">Flag to indicate the timer should run on Sunday.</param>
		/// <returns>A new <see cref="TimerExecutionWindow"/> instance.</returns>
		public static TimerExecutionWindow Create(
			WFTimer timer,
			TimeSpan startTime,
			TimeSpan endTime,
			bool monday,
			bool tuesday,
			bool wednesday,
			bool thursday,
			bool friday,
			bool saturday,
			bool sunday)
		{
			long weekdayBits = 0;

			if (monday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Monday;
			}
			if (tuesday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Tuesday;
			}
			if (wednesday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Wednesday;
			}
			if (thursday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Thursday;
			}
			if (friday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Friday;
			}
			if (saturday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Saturday;
			}
			if (sunday)
			{
				weekdayBits |= (long)ExecutesOnFlags.Sunday;
			}

			Schema.lctimerschedule data = new Schema.lctimerschedule()
			{
				timernum = timer.ID.DatabaseID,
				executionstart = (long)((startTime.Hours * 100) + startTime.Minutes),
				executionend = (long)((endTime.Hours * 100) + endTime.Minutes),
				executionday = weekdayBits
			};

			return new TimerExecutionWindow(timer, data);
		}
		#endregion

		/// <summary>
		/// Returns a description of this execution window.
		/// </summary>
		/// <returns>String that describes this execution window.</returns>
		public override string ToString()
		{
			// The times are already strings, so the ":t" format specifiers have no effect here.
			return string.Format(
				"{0} ({1:t} - {2:t})",
				this.DaysToExecuteText, this.StartTimeText, this.EndTimeText);
		}

		#region IComparable<TimerExecutionWindow> Members

		/// <summary>
		/// Compares this window to the passed <paramref name="other"/> window.
		/// Will return 0 (equal in all ways) if the <see cref="StartTime"/>, <see cref="EndTime"/>
		/// and all the weekday flags are equal to each other.
		/// </summary>
		/// <param name="other">The <see cref="TimerExecutionWindow"/> to compare to this one.</param>
		/// <returns>0 if equal; -1 if not</returns>
		public int CompareTo(TimerExecutionWindow other)
		{
			// Gives only equality: any difference returns -1 whichever way round, so this cannot
			// be used for sorting. other must not be null.
			return (this.StartTime == other.StartTime && this.EndTime == other.EndTime && this.Monday == other.Monday && this.Tuesday == other.Tuesday && this.Wednesday == other.Wednesday && this.Thursday == other.Thursday && this.Friday == other.Friday && this.Saturday == other.Saturday && this.Sunday == other.Sunday) ? 0 : -1;
		}

		#endregion

		/// <summary>
		/// Fired when a property on this object changes.
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}

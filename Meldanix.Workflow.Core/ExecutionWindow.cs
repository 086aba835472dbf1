using System;
using Meldanix.Common;
using Meldanix.Data.Legacy;
using FenteLor;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using System.Text;

namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Execution Window is a block of time when a timer can execute.
    /// </summary>
    public class ExecutionWindow : CoreDataObjectContainerDataSourceBased<lctimerschedule> , IExecutionWindow
    {
        /// <summary>
        /// Defines the individual flags for ExecutionDayFlags option.
        /// </summary>
        /// <remarks>
        /// Defining a flag as 1, 2, 4, 8, 16 etc. seemed to make the most sense since these
        /// are individual flags that can be treated like bits in an array.
        /// </remarks>
        internal enum ExecutionDayFlags
        {
            /// <summary>
            /// Bit values run Sunday = 1 up to Monday = 64, the reverse of DayOfWeek order, so they
            /// cannot be cast from DayOfWeek.
            /// </summary>
            Sunday = 1,
            Saturday = 2,
            Friday = 4,
            Thursday = 8,
            Wednesday = 16,
            Tuesday = 32,
            Monday = 64
        }


        private TimeSpan _startTime;
        private TimeSpan _endTime;

        /// <summary>
        /// This constructor should only be used by Meldanix.Data
        /// </summary>
        [Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
        public ExecutionWindow() { }

        /// <summary>
        /// Creates and returns a new instance of an <see cref="ExecutionWindow"/> using the supplied dbLCTimerSchedule
        /// objects data to populate all properties of the <see cref="ExecutionWindow"/>.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="dataObject">Supplies this instance of ExecutionWindow with all its property values.</param>
        /// <returns>A new instance of an <see cref="ExecutionWindow"/> ojbect containing all of the proper values.</returns>
        public ExecutionWindow(string dataSourceName, lctimerschedule dataObject) : base(dataObject)
        {
            Guard.DoNotVerify(dataSourceName);
            Guard.DoNotVerify(dataObject);

            DataSourceName = dataSourceName;

            // Times are stored as HHMM integers; 1730 becomes 17 hours and 30 minutes.
            _startTime = new TimeSpan(OnBaseUtility.ConvertToInt32(dataObject.executionstart / 100),
                OnBaseUtility.ConvertToInt32(dataObject.executionstart % 100), 0);
            _endTime = new TimeSpan(OnBaseUtility.ConvertToInt32(dataObject.executionend / 100),
                OnBaseUtility.ConvertToInt32(dataObject.executionend % 100), 0);
        }

        /// <summary>
        /// Timer ID that this execution window applies to.
        /// </summary>
        public long TimerID
        {
            get { return dataObject.timernum; }
        }

        /// <summary>
        /// Start time of this execution window.
        /// </summary>
        public TimeSpan StartTime
        {
            get { return _startTime; }
        }

        /// <summary>
        /// End time of this execution window.
        /// </summary>
        public TimeSpan EndTime
        {
            get { return _endTime; }
        }

        /// <summary>
        /// Days of week encoded as a bit field.
        /// </summary>
        public long ExecutionDay
        {
            get { return dataObject.executionday; }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Monday.
        /// </summary>
        private bool Monday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Monday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Tuesday.
        /// </summary>
        private bool Tuesday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Tuesday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Wednesday.
        /// </summary>
        private bool Wednesday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Wednesday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Thursday.
        /// </summary>
        private bool Thursday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Thursday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Friday.
        /// </summary>
        private bool Friday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Friday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Saturday.
        /// </summary>
        private bool Saturday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Saturday);
            }
        }
        /// <summary>
        /// Specifies whether or not this execution window applies on Sunday.
        /// </summary>
        private bool Sunday
        {
            get
            {
                return FlagUtility.IsFlagSet(dataObject.executionday, ExecutionDayFlags.Sunday);
            }
        }

        /// <summary>
        /// Returns True if the executionwindow is valid, False if the startTime is greater or equal to the end-time or 
        /// if the ExecutionWindow does not correspond to any day of the week.
        /// </summary>
        internal bool IsValid
        {
            // A window must start strictly before it ends and cover at least one day; windows
            // crossing midnight are therefore invalid.
            get
            {
                bool isValid = true;
                // Verify start-time is earier than end-time.
                if (StartTime >= EndTime)
                {
                    isValid = false;
                }
                // Verify that the window is included in at least a day of the week
                if (isValid)
                {
                    isValid = (Monday || Tuesday || Wednesday || Thursday || Friday || Saturday || Sunday);
                }
                return isValid;
            }
        }

        /// <summary>
        /// Returns true if this execution window applies for the specified day of the week.
        /// </summary>
        /// <param name="dayOfWeek">The day of week to check for validation.</param>
        /// <returns>true if the execution window applies for that day of the week; otherwise false.</returns>
        public bool ExecutesOn(DayOfWeek dayOfWeek)
        {
            bool result = false;
            ExecutionDayFlags day = GetExecutionDayFlagForDayOfWeek(dayOfWeek);
            result = FlagUtility.IsFlagSet(dataObject.executionday, day);
            return result;
        }

        /// <summary>
        /// Returns the appropriate ExecutionDayFlag for the DayOfWeek.
        /// </summary>
        /// <param name="dayOfWeek">The day of week of which to retrive the flag for.</param>
        /// <returns></returns>
        private ExecutionDayFlags GetExecutionDayFlagForDayOfWeek(DayOfWeek dayOfWeek)
        {
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return ExecutionDayFlags.Monday;
                case DayOfWeek.Tuesday:
                    return ExecutionDayFlags.Tuesday;
                case DayOfWeek.Wednesday:
                    return ExecutionDayFlags.Wednesday;
                case DayOfWeek.Thursday:
                    return ExecutionDayFlags.Thursday;
                case DayOfWeek.Friday:
                    return ExecutionDayFlags.Friday;
                case DayOfWeek.Saturday:
                    return ExecutionDayFlags.Saturday;
                case DayOfWeek.Sunday:
                // Any value outside the named days falls through to Sunday.
                default:
                    return ExecutionDayFlags.Sunday;
            }
        }

        /// <summary>
        /// Reloads the object from the datasource.
        /// </summary>
        /// <param name="loader"><see cref="IDataObjectLoader"/>Used to load the item.</param>
        public override void Load(Meldanix.Data.IDataObjectLoader loader)
        {
            Guard.DoNotVerify(loader);

            base.Load(loader);

            // Recomputed after reload because the cached start and end would otherwise keep the
            // old row's times.
            _startTime = new TimeSpan(
                OnBaseUtility.ConvertToInt32(dataObject.executionstart / 100),
                OnBaseUtility.ConvertToInt32(dataObject.executionstart % 100), 0);
            _endTime = new TimeSpan(
                OnBaseUtility.ConvertToInt32(dataObject.executionend / 100),
                OnBaseUtility.ConvertToInt32(dataObject.executionend % 100), 0);

        }

        /// <summary>
        /// Returns a string that represents the timer, including its execution window
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(64);

            // Example output for 0800 to 1700 on weekdays: "08:00 - 17:00 M Tu W Th F ".
            builder.AppendFormat("{0:00}:{1:00} - {2:00}:{3:00} ", StartTime.Hours, StartTime.Minutes, EndTime.Hours, EndTime.Minutes);

            if (Monday)
            {
                builder.Append("M ");
            }

            if (Tuesday)
            {
                builder.Append("Tu ");
            }

            if (Wednesday)
            {
                builder.Append("W ");
            }

            if (Thursday)
            {
                builder.Append("Th ");
            }

            if (Friday)
            {
                builder.Append("F ");
            }

            // Intentionally not listing Sat and Sun, they can probably be inferred.

            return builder.ToString();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.Scheduler.Data;
using FenteLor;

using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// Represents schedule information pulled from the database. The schedule contains <see cref="ScheduleItem">ScheduleItems</see>, each of which
    /// has a repeat pattern that defines its execution schedule.
    /// </summary>
    public class Schedule : IEquatable<Schedule>
    {
        #region Public Properties
        /// <summary>
        /// A future DateTime value, used to represent indefinite future schedules
        /// </summary>
        public readonly static DateTime DummyFutureValue = new DateTime(2964, 1, 1); // pretty far in the future - but not too much - prevents overflows.

        #endregion


        #region Private Fields

        private readonly Meldanix.Data.DatabaseContext _dbContext;
        private readonly schedulerschedule dataObject;
        private IEnumerable<ScheduleItem> _scheduleItems;
        private Meldanix.Core.BusinessCalendars.BusinessCalendar _businessCalendar;
        private bool _firstExecutionAfterEffectiveStartDate = false;
        private bool _newlyCreatedOrUpdated;


        #endregion

        #region ctor

        /// <summary>
        /// Gets a Schedule for the given Job ID
        /// </summary>
        /// <param name="session">The session to use to get the Schedule</param>
        /// <param name="jobid">The ID of the Job you want the Schedule for</param>
        /// <returns>A Schedule for the given Job ID from the Database.</returns>
        public static Schedule FromJobID(Session session, long jobid)
        {
            SchedulerDataAccess da = new SchedulerDataAccess(session);
            return da.GetScheduleForJobID(jobid);
        }

        /// <summary>
        /// Gets a Schedule for the given ID.
        /// </summary>
        /// <param name="dataSourceName">data source the Schedule is stored in</param>
        /// <param name="id">The id of the Schedule to retrieve</param>
        /// <returns>A Schedule or the give ID from the Database.</returns>
        /// <exception cref="ImagingSDKException">
        /// if there is an issue with the get
        /// </exception>
        public static Schedule FromID(string dataSourceName, long id)
        {
            SchedulerDataAccess da = new SchedulerDataAccess(new Meldanix.Data.DatabaseContext(dataSourceName));
            return da.GetScheduleByID(id);
        }

        private readonly object _lock = new object();

        internal Schedule(Meldanix.Data.DatabaseContext context, schedulerschedule dataobject)
        {
            Guard.VerifyArgumentNotNull(context, "context");
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");

            _dbContext = context;
            this.dataObject = dataobject;
        }

        #endregion


        /// <summary>
        /// The ID of the Schedule.
        /// </summary>
        public long ID { get { return dataObject.schedulenum; } }
        /// <summary>
        /// The Name of the Schedule.
        /// </summary>
        public string Name { get { return dataObject.schedulename; } }

        /// <summary>
        /// Gets the <see cref="ScheduleItem"/>'s for this <see cref="Schedule"/>.
        /// </summary>
        public IEnumerable<ScheduleItem> ScheduleItems
        {
            get
            {
                if (_scheduleItems == null)
                {
                    lock (_lock)
                    {
                        if (_scheduleItems == null)
                        {
                            SchedulerDataAccess da = new SchedulerDataAccess(_dbContext);
                            // Loaded once under the lock; the setter replaces the list without
                            // taking the lock.
                            _scheduleItems = da.GetScheduleItemsForSchedule(this.ID);
                        }
                    }
                }
                return _scheduleItems;
            }
            set { _scheduleItems = value; }
        }

        /// <summary>
        /// Gets the <see cref="BusinessCalendar">BusinessCalendar</see> for this <see cref="Schedule"/>.
        /// </summary>
        internal Meldanix.Core.BusinessCalendars.BusinessCalendar BusinessCalendar
        {
            get
            {
                if (_businessCalendar == null)
                {
                    lock (_lock)
                    {
                        // An ID of zero or less means no calendar; then this stays null and the
                        // lookup is tried again on every read.
                        if (_businessCalendar == null && BusinessCalendarID > 0)
                        {
                            _businessCalendar = Meldanix.Core.BusinessCalendars.BusinessCalendar.FromID(_dbContext.DataSourceName, BusinessCalendarID);
                        }
                    }
                }
                return _businessCalendar;
            }
        }

        /// <summary>
        /// Gets the ID for this <see cref="Schedule">Schedule's</see> <see cref="BusinessCalendar">BusinessCalendar</see>.
        /// </summary>
        internal long BusinessCalendarID { get { return dataObject.wcalnum; } }

        /// <summary>
        /// If true, the Effective Start Date is different from the BelviZaEmptyTime
        /// </summary>
        internal bool HasEffectiveStartDate { get { return dataObject.effectivedatestart != BelviZaEmptyTime.Value; } }

        /// <summary>
        /// If true, the Effective End Date is different from the BelviZaEmptyTime
        /// </summary>
        internal bool HasEffectiveEndDate { get { return dataObject.effectivedateend != BelviZaEmptyTime.Value; } }

        /// <summary>
        /// Gets the raw Effective Start Date if a value has been set.
        /// </summary>
        internal DateTime EffectiveStartDate { get { return HasEffectiveStartDate ? dataObject.effectivedatestart : BelviZaEmptyTime.Value; } }

        /// <summary>
        /// Gets the raw Effective End Date if a value has been set.
        /// </summary>
        internal DateTime EffectiveEndDate { get { return HasEffectiveEndDate ? dataObject.effectivedateend : BelviZaEmptyTime.Value; } }

        /// <summary>
        /// True if this is an execution for this Schedule and we are using execution_time = datetime.now because
        /// the schedule execution time was before the effective date.
        /// This is used to determine whether to use the calculated next execution time in the log - because we aren't using it - we're using DateTime.Now
        /// </summary>
        internal bool FirstExecutionAfterEffectiveStartDate { get { return _firstExecutionAfterEffectiveStartDate; } }

        internal bool NewlyCreatedOrUpdated { get { return _newlyCreatedOrUpdated; } set { _newlyCreatedOrUpdated = value; } }

        internal schedulerschedule DataObject => dataObject;

        #region internal methods

        /// <summary>
        /// Get the next execution date,
        /// The next date will be:
        /// - a date between the first and last effective dates (inclusive), or if either of the effective dates are equal to datetime.MinValue, not take them into account
        /// - if the startingfrom datetime is before the first effective date, and the effective date is set, use the effective date in place of startingfrom datetime
        /// - if there are any schedule items that have a next execution date less than maxvalue, the particular schedule item responsible for the earliest datetime
        ///   This item that will supply a <see cref="ScheduleItem.NextExecutionTime">NextExecutionTime</see> and a <see cref="ScheduleItem.CalendarItemMaxCountReached">ScheduleItem.CalendarItemMaxCountReached</see> value.
        /// </summary>
        /// <param name="startingfrom">The time to start from - this should almost always be datetime.now</param>
        /// <param name="nextexecutionitem">The next execution time and whether or not we're after the effective end date - is null if none is found</param>
        internal bool TryGetNextExecution(DateTime startingfrom, out EffectiveDateItem nextexecutionitem)
        {
            // default to no execution
            bool foundone = false;

            nextexecutionitem = null;
            // With no items there is nothing to run; the method returns false and
            // nextexecutionitem stays null.
            if (!ScheduleItems.HasItems())
            {
                Utilities.Log(LogLevel.Error, "Schedule {0}: no Schedule Items", this.ToString());
            }
            else
            {
                // Test the values returned from the various repeat patterns to find the next execution time.
                // Assume that the next execution date is the last possible date - DummyFutureValue.
                DateTime earliestscheduleitemexecution = DummyFutureValue;

                // don't allow execution before the beginning of the effective date - this makes the database query much more
                // efficient - it won't take ForEachMinutesAfter values into account or anything
                if (IsBeforeEffectiveStartDate(startingfrom))
                {
                    Utilities.Log(LogLevel.Information, "Schedule {0}: '{1}' is Before Start Date '{2}'", this.ToString(), startingfrom, dataObject.effectivedatestart);
                    // The flag is true only while the loop below runs and is reset afterwards, so
                    // readers outside this call always see false.
                    _firstExecutionAfterEffectiveStartDate = true;
                    // The search starts at the effective start date, so no item can give a time
                    // before it.
                    startingfrom = dataObject.effectivedatestart;
                }

                foreach (ScheduleItem scheduleitem in ScheduleItems)
                {
                    DateTime nextexecutiontime = BelviZaEmptyTime.Value;
                    // The strict < keeps the first item in the list when two items give the same
                    // time, and drops any result at or after DummyFutureValue.
                    if (scheduleitem.TryGetNextExecution(startingfrom, this, out nextexecutiontime) && nextexecutiontime < earliestscheduleitemexecution)
                    {
                        earliestscheduleitemexecution = nextexecutiontime;
                        foundone = true;
                    }
                }

                _firstExecutionAfterEffectiveStartDate = false;
                if (foundone)
                {
                    // The chosen time is wrapped together with whether it falls after the end
                    // date; a result past the end date still counts as found.
                    nextexecutionitem = new EffectiveDateItem(earliestscheduleitemexecution, this);
                    earliestscheduleitemexecution = this.EffectiveStartDate;
                    if (nextexecutionitem.IsAfterEffectiveEndDate)
                    {
                        // It's possible we shouldn't be logging this - the schedule is "normal", but there is no future for the schedule
                        Utilities.Log(LogLevel.Warning, "Schedule {0}: Next '{1}' is After End Date '{2}'", this.ToString(), earliestscheduleitemexecution, this.EffectiveEndDate);
                    }
                }
            }
            return foundone;
        }

        /// <summary>
        /// Determines if the given DateTime is before the Effective Start Date of the Schedule, based on HasEffectiveStartDate
        /// </summary>
        /// <param name="datetime">The DateTime to check</param>
        /// <returns>True if HasEffectiveStartDate == true and datetime is before Effective Start Date</returns>
        internal bool IsBeforeEffectiveStartDate(DateTime datetime)
        {
            // With no start date set this is never true, so there is no lower bound.
            return HasEffectiveStartDate && datetime < dataObject.effectivedatestart;
        }

        /// <summary>
        /// Determines if the given DateTime is after the Effective End  Date of the Schedule, based on HasEffectiveEndDate
        /// </summary>
        /// <param name="datetime">The DateTime to check</param>
        /// <returns>True if HasEffectiveEndDate == true and datetime is after Effective End  Date</returns>
        internal bool IsAfterEffectiveEndDate(DateTime datetime)
        {
            // Strictly after: a time equal to the end date is still allowed.
            return HasEffectiveEndDate && datetime > dataObject.effectivedateend;
        }

        /// <summary>
        /// Determines if the DateTime is a valid execution time for this Schedule - i.e. after its Effective Start Date and before its Effective End Date
        /// </summary>
        internal bool IsValidExecutionTime(DateTime datetime)
        {
            bool valid = false;
            if (this.IsBeforeEffectiveStartDate(datetime))
            {
                Utilities.Log(LogLevel.Warning, "Schedule {0} - '{1}' is before Start Date '{2}'", this.ToString(), datetime, this.EffectiveStartDate);
            }
            else if (this.IsAfterEffectiveEndDate(datetime))
            {
                Utilities.Log(LogLevel.Warning, "Schedule {0} - '{1}' is after End Date '{2}'", this.ToString(), datetime, this.EffectiveEndDate);
            }
            else
            {
                valid = true;
            }
            return valid;
        }


        #endregion


        #region IEquatable<Schedule>

        /// <summary>
        /// IEquatable implementation
        /// </summary>
        public bool Equals(Schedule other)
        {
            // Equality is by ID alone; a null other throws.
            return this.ID.Equals(other.ID);
        }

        #endregion

        /// <summary>
        /// ToString method
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} '{1}'", this.ID, this.Name);
        }
    }
}

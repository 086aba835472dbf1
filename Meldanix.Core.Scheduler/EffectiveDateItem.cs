using System;
using Meldanix.Types;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// This class contains a DateTime and whether or not it is after the Effective End Date for the containing ScheduleItem or SchedulerTask, and what the Effective End Date is.
    /// </summary>
    internal class EffectiveDateItem
    {
        #region Private Fields
        private DateTime _value;
        private readonly bool _isAfterEffectiveEndDate;
        /// <summary>
        /// Stays at the empty-time sentinel unless the value is past the end date, so a caller
        /// can't read a real end date from an item that is not after it.
        /// </summary>
        private readonly DateTime _effectiveEndDate = BelviZaEmptyTime.Value;
        #endregion

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="value">The DateTime value</param>
        /// <param name="schedule">The Schedule containing this date - used to determine whether or not we're after the Effective End Date for the Schedule</param>
        public EffectiveDateItem(DateTime value, Schedule schedule)
        {
            Guard.VerifyArgumentNotNull(schedule, "schedule");

            _value = value;

            // The end date is copied only when the value lies past it; an owner with no end date
            // never reports true here.
            _isAfterEffectiveEndDate = schedule.IsAfterEffectiveEndDate(value);
            if (_isAfterEffectiveEndDate)
            {
                _effectiveEndDate = schedule.EffectiveEndDate;
            }
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="value">The DateTime value</param>
        /// <param name="task">The SchedulerTask containing this date - used to determine whether or not we're after the Effective End Date for the SchedulerTask</param>
        public EffectiveDateItem(DateTime value, SchedulerTask task)
        {
            Guard.VerifyArgumentNotNull(task, "task");

            _value = value;

            // Same rule as the Schedule constructor, but the check is made against the task's own
            // end date, not its schedule's.
            _isAfterEffectiveEndDate = task.IsAfterEffectiveEndDate(value);
            if (_isAfterEffectiveEndDate)
            {
                _effectiveEndDate = task.EffectiveEndDate;
            }
        }

        /// <summary>
        /// The DateTimeValue this instance wraps
        /// </summary>
        public DateTime DateTimeValue { get { return _value; } }
        /// <summary>
        /// Whether or not our value is after the containing Schedule or SchedulerTask's Effective End Date
        /// </summary>
        public bool IsAfterEffectiveEndDate { get { return _isAfterEffectiveEndDate; } }
        /// <summary>
        /// The Effective End Date used to determine the <see cref="IsAfterEffectiveEndDate">IsAfterEffectiveEndDate</see> value.
        /// </summary>
        public DateTime EffectiveEndDate { get { return _effectiveEndDate; } }

    }

}

/*
 * Wraps one stored execution-window row: a start and end time of day plus a set of weekday flags.
 * The times are held as DateTimes and turned into TimeSpans by subtracting BelviZaEmptyTime.Value.
 * ExecutionWindowsByDayOfWeek checks IsValid on each item, calls ExecutesOn for each of the seven
 * days to file it, and compares StartTimeOfDay and EndTimeOfDay to sort the items and find
 * windows. ToString builds a heading once and caches it; every validation log line uses it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Core.AdvancedAdmin.Common;
using FenteLor;

using Microsoft.Extensions.Logging;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// Class for Execution Window Item - "Tasks may be executed only during the periods defined by these entries, known as Execution Window Items."
    /// </summary>
    public class ExecutionWindowItem : IEquatable<ExecutionWindowItem>
    {
        #region Private Fields
        private readonly schedexecutionwindow dataObject;
        /// <summary>
        /// Maps a System.DayOfWeek to its DayOfWeekFlags bit for ExecutesOn. All seven days are
        /// present, so any defined DayOfWeek resolves.
        /// </summary>
        private readonly static Dictionary<DayOfWeek, DayOfWeekFlags> _dayOfWeekFromFlagValue = new Dictionary<DayOfWeek, DayOfWeekFlags>
        {
            { DayOfWeek.Monday, DayOfWeekFlags.Monday },
            { DayOfWeek.Tuesday, DayOfWeekFlags.Tuesday },
            { DayOfWeek.Wednesday, DayOfWeekFlags.Wednesday },
            { DayOfWeek.Thursday, DayOfWeekFlags.Thursday },
            { DayOfWeek.Friday, DayOfWeekFlags.Friday },
            { DayOfWeek.Saturday, DayOfWeekFlags.Saturday },
            { DayOfWeek.Sunday, DayOfWeekFlags.Sunday }
        };
        /// <summary>
        /// Holds the text built by ToString; it stays null until the first call.
        /// </summary>
        private string _heading;
        /// <summary>
        /// Guards only the one-time building of _heading.
        /// </summary>
        private readonly object _lock = new object();
        #endregion


        /// <summary>
        /// Every property reads dataObject on each access; only the ToString text is built once and
        /// kept.
        /// </summary>
        internal ExecutionWindowItem(schedexecutionwindow dataobject)
        {
            Guard.VerifyArgumentNotNull(dataobject, "dataobject");

            dataObject = dataobject;
        }

        #region Internal Properties

        internal long ExecutionWindowTemplateID { get { return dataObject.execwindtemplnum; } }

        /// <summary>
        /// The time of day is the offset from the empty-time base; a stored value 9h30m past that
        /// base gives 09:30.
        /// </summary>
        internal TimeSpan StartTimeOfDay { get { return dataObject.schedexecutionstart - BelviZaEmptyTime.Value; } }

        internal TimeSpan EndTimeOfDay { get { return dataObject.schedexecutionend - BelviZaEmptyTime.Value; } }

        #endregion

        #region Private Properties

        /// <summary>
        /// These day properties are used only to build the ToString text.
        /// </summary>
        private bool Monday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Monday); } }

        private bool Tuesday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Tuesday); } }

        private bool Wednesday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Wednesday); } }

        private bool Thursday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Thursday); } }

        private bool Friday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Friday); } }

        private bool Saturday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Saturday); } }

        private bool Sunday { get { return dataObject.daysofweek.IsFlagSet(DayOfWeekFlags.Sunday); } }

        /// <summary>
        /// Verifies that:
        /// - End Time is after Start Time
        /// - Interval between Start and End Times is no greater than <see cref="ExecutionWindowItemInfo.MAX_INTERVAL">ExecutionWindowItemInfo.MAX_INTERVAL</see>
        /// - At least one day of the week is selected
        /// </summary>
        internal bool IsValid
        {
            get
            {
                bool isvalid = false;
                // The interval is computed before the checks so both the MAX_INTERVAL test and the
                // trace message can use it.
                TimeSpan interval = EndTimeOfDay - StartTimeOfDay;
                // A window of 22:00-02:00 lands here and is rejected, so a single item cannot run
                // past midnight.
                if (EndTimeOfDay < StartTimeOfDay)
                {
                    Utilities.Log(LogLevel.Error, "Execution Window Item {0}: End Time '{1}' is before Start Time '{2}'", this.ToString(), EndTimeOfDay, StartTimeOfDay);
                }
                else if (EndTimeOfDay == StartTimeOfDay)
                {
                    Utilities.Log(LogLevel.Error, "Execution Window Item {0}: End Time '{1}' is same as Start Time", this.ToString(), EndTimeOfDay);
                }
                else if (interval > ExecutionWindowItemInfo.MAX_INTERVAL)
                {
                    Utilities.Log(LogLevel.Error, "Execution Window Item {0}: Interval '{1}' > MAX '{2}'", this.ToString(), interval, ExecutionWindowItemInfo.MAX_INTERVAL);
                }
                else
                {
                    // daysofweek value of 0 throws everything out of whack and should be considered invalid
                    isvalid = (dataObject.daysofweek & 127) > 0;

                    if(!isvalid)
                    {
                        Utilities.Log(LogLevel.Error, "Execution Window Item {0}: No days set", this.ToString());
                    }
                }
                // Only a valid item is logged at trace level; each failing branch has already
                // logged its own error.
                if (isvalid)
                {
                    Utilities.Log(LogLevel.Trace, "Execution Window Item {0}: Valid (Interval '{1}')", this.ToString(), interval.ToString());
                }
                return isvalid;
            }

        }


        #endregion

        #region Public Methods

        /// <summary>
        /// check if the day of the week is set for this execution window item
        /// </summary>
        public bool ExecutesOn(DayOfWeek dayOfWeek)
        {
            // A DayOfWeek value outside the seven defined members is not in the dictionary, so the
            // indexer throws KeyNotFoundException.
            return dataObject.daysofweek.IsFlagSet(_dayOfWeekFromFlagValue[dayOfWeek]);
        }

        #endregion

        /// <summary>
        /// Compares everything but Description and ID
        /// </summary>
        public bool Equals(ExecutionWindowItem other)
        {
            // Two items from the same template with the same times, day bits and flags are equal,
            // even if they come from different rows.
            return ExecutionWindowTemplateID.Equals(other.ExecutionWindowTemplateID) &&
                StartTimeOfDay == other.StartTimeOfDay &&
                EndTimeOfDay == other.EndTimeOfDay &&
                dataObject.daysofweek == other.dataObject.daysofweek &&
                dataObject.flags == other.dataObject.flags;
        }

        /// <summary>
        /// Gets a string for this item
        /// </summary>
        public override string ToString()
        {
            // This first check without the lock lets later calls skip locking. The check is
            // repeated inside the lock so that two threads racing here build the text only once.
            if (string.IsNullOrEmpty(_heading))
            {
                lock (_lock)
                {
                    if (string.IsNullOrEmpty(_heading))
                    {
                        StringBuilder sb = new StringBuilder(64);

                        // For template 5 with a window from 09:00 to 17:30, this writes "5 09:00 -
                        // 17:30 ". Only the Hours and Minutes parts are shown.
                        sb.AppendFormat(
                            "{0} {1:00}:{2:00} - {3:00}:{4:00} ",
                            ExecutionWindowTemplateID,
                            StartTimeOfDay.Hours,
                            StartTimeOfDay.Minutes,
                            EndTimeOfDay.Hours,
                            EndTimeOfDay.Minutes
                            );

                        // With Monday and Friday set, the heading from the example above becomes
                        // "5 09:00 - 17:30 M F ", with a trailing space.
                        if (Monday) { sb.Append("M "); }
                        if (Tuesday) { sb.Append("Tu "); }
                        if (Wednesday) { sb.Append("W "); }
                        if (Thursday) { sb.Append("Th "); }
                        if (Friday) { sb.Append("F "); }
                        if (Saturday) { sb.Append("Sa "); }
                        if (Sunday) { sb.Append("Su "); }

                        _heading = sb.ToString();
                    }
                }
            }
            return _heading;
        }


    }

}

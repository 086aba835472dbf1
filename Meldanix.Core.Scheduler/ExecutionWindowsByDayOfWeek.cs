using System;
using System.Collections.Generic;
using System.Linq;

using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common;

using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Scheduler
{
    /// <summary>
    /// Holds and sorts a collection of <see cref="ExecutionWindowItem">ExecutionWindowItems</see> that apply to a specific <see cref="ExecutionWindowTemplate">ExecutionWindowTemplate</see>.
    /// </summary>
    internal class ExecutionWindowsByDayOfWeek : SortedDictionary<DayOfWeek, IEnumerable<ExecutionWindowItem>>
    {
        #region Private Fields

        private readonly long _templateid;
        private readonly bool _valid;

        #endregion

        #region ctor

        public ExecutionWindowsByDayOfWeek(long templateid, IEnumerable<ExecutionWindowItem> rawitems)
        {
            Guard.VerifyArgumentNotNull(rawitems, "rawitems");

            _templateid = templateid;

            // initialize - there is a collection for each possible day of the week, even those that aren't used
            for (int i = 0; i < 7; i++)
            {
                this[(DayOfWeek)i] = new List<ExecutionWindowItem>();
            }

            long countvalid = 0;
            // rawitems is enumerated more than once, here, in the loop and in the final count, so
            // the source has to give the same items each time it is read.
            Utilities.Log(LogLevel.Trace, "ExecutionWindowsByDayOfWeek {0}: got {1} items", _templateid, rawitems.Count());
            foreach (ExecutionWindowItem rawitem in rawitems)
            {
                Utilities.Log(LogLevel.Trace, "ExecutionWindowsByDayOfWeek {0}: Item Start '{1}' End '{2}'", _templateid, rawitem.StartTimeOfDay, rawitem.EndTimeOfDay);
                if (tryAdd(rawitem))
                {
                    countvalid++;
                }
            }

            // valid if there was at least one item and all were valid and none were before a previous item
            _valid = (countvalid == rawitems.Count()) && validate();
        }

        #endregion

        public bool IsValid { get { return _valid; } }

        /// <summary>
        /// determine if the ExecutionWindowItem is valid
        /// add the item to each day of the week it applies to
        /// </summary>
        /// <returns>true if added, false if not valid</returns>
        private bool tryAdd(ExecutionWindowItem executionwindowitem)
        {
            bool valid = executionwindowitem.IsValid;
            if (!valid)
            {
                Utilities.Log(LogLevel.Warning, "Execution Window Template {0}: Item {1} invalid", _templateid, executionwindowitem.ToString());
            }
            else
            {
                Utilities.Log(LogLevel.Trace, "Execution Window Template {0}: Item {1} valid", _templateid, executionwindowitem.ToString());
                for (int d = 0; d < 7; d++)
                {
                    DayOfWeek dayofweek = (DayOfWeek)d;
                    //Check if the day of the week is set for this item
                    if (executionwindowitem.ExecutesOn(dayofweek))
                    {
                        //Add the item to the collection on that day
                        List<ExecutionWindowItem> itemsforday = this[dayofweek].ToList();
                        itemsforday.Add(executionwindowitem);
                        itemsforday.Sort(compareByStartTime);
                        this[dayofweek] = itemsforday;
                    }
                }
            }

            return valid;
        }


        /// <summary>
        /// Tries to get the end of the current execution window.
        /// </summary>
        /// <param name="originalexecutionstarttime">The original execution time - we use the DayOfWeek and Time properties</param>
        /// <param name="endofexecutionwindow">The DateTime the current execution window ends, or null if not within the current execution window</param>
        /// <returns>True if there is an execution window the <see cref="ExecutionWindowItem"/>s in this instance that <paramref name="originalexecutionstarttime"/> falls within</returns>
        internal bool TryGetEndOfCurrentExecutionWindow(DateTime originalexecutionstarttime, out DateTime? endofexecutionwindow)
        {
            IEnumerable<ExecutionWindowItem> itemsforday = this[originalexecutionstarttime.DayOfWeek];
            endofexecutionwindow = null;
            bool withinwindow = false;

            foreach (ExecutionWindowItem item in itemsforday)
            {
                // The start boundary is included and the end is excluded: 09:00 exactly is
                // inside a 09:00-17:00 window, but 17:00 is not.
                if (originalexecutionstarttime.TimeOfDay >= item.StartTimeOfDay && originalexecutionstarttime.TimeOfDay < item.EndTimeOfDay)
                {
                    withinwindow = true;
                    // The end is placed on the start time's own date, since a valid window never
                    // crosses midnight (its end must come after its start).
                    endofexecutionwindow = originalexecutionstarttime.Date + item.EndTimeOfDay;
                    break;
                }
            }

            return withinwindow;
        }

        /// <summary>
        /// Get the next start time for the next execution based on the next execution window, if there is one.
        /// </summary>
        /// <param name="originalstarttime">Time we may start this task if the current time of datetime.now is less than the execution windows</param>
        /// <returns>A datetime value that represents the start of the next execution window, or a datetime value that is the same as the original start time if the datetime.now is within the execution window.</returns>
        internal DateTime GetNextExecutionStart(DateTime originalstarttime)
        {
            DateTime nextexecutionstart = originalstarttime;

            DateTime? endofexecutionwindow;
            if (!TryGetEndOfCurrentExecutionWindow(originalstarttime, out endofexecutionwindow))
            {
                // start time was not within the execution window

                nextexecutionstart = DateTime.MaxValue;

                int daysadded = 0;
                int start = (int)originalstarttime.DayOfWeek;

                // try all days (7) + same day next week
                // start at same day - it's possible the next start will be later this week
                for (int d = start, end = start + 7; d <= end; d++)
                {
                    DayOfWeek dayofweek = (DayOfWeek)(d % 7);
                    List<ExecutionWindowItem> executionwindowitemsonday = this[dayofweek].ToList();
                    if (executionwindowitemsonday.Count == 0)
                    {
                        // nothing at all on this day, keep looking
                        daysadded++;
                    }
                    else if (originalstarttime.DayOfWeek == dayofweek && d < end)
                    {
                        // check for another execution window later this week (last iteration, d == end, will pick up the same window we are already in)
                        bool found = false;
                        foreach (ExecutionWindowItem executionwindowitem in executionwindowitemsonday)
                        {
                            // Using <= lets a time exactly at a window's start return that start;
                            // TryGetEndOfCurrentExecutionWindow also treats that moment as inside
                            // the window.
                            if (originalstarttime.TimeOfDay <= executionwindowitem.StartTimeOfDay)
                            {
                                nextexecutionstart = originalstarttime.Date + executionwindowitem.StartTimeOfDay;
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            // we found another one in this week, use it.
                            // It is possible that we have already processed
                            // this day once, so if we get to the last possible start
                            // execution window on this day, by means of nextday = startday,
                            // we already have a start date
                            break;
                        }
                        else
                        {
                            // keep looking
                            daysadded++;
                        }
                    }
                    else
                    {
                        // there is an execution window for this day, use the first one.

                        nextexecutionstart = originalstarttime.Date + executionwindowitemsonday[0].StartTimeOfDay;

                        // daysadded counts the days skipped before this one. For a Friday 18:00
                        // start with windows only on Monday at 08:00, Friday, Saturday and Sunday
                        // are skipped (3), so the result is Monday 08:00.
                        nextexecutionstart = nextexecutionstart + new TimeSpan(daysadded, 0, 0, 0);
                        break;
                    }
                }
            }

            return nextexecutionstart;
        }

        /// <summary>
        /// Verify that the end time of the execution window never overlaps the next execution window's start time
        /// </summary>
        private bool validate()
        {
            bool validate = false;
            long countvalid = 0;

            // At least one ExecutionWindowItem with valid data
            // Times never overlap. The end time for a given ExecutionWindowItem is identical or later than the start time for the next scheduled execution.
            for (int d = 0; d < 7; d++)
            {
                DayOfWeek dayofweek = (DayOfWeek)d;
                List<ExecutionWindowItem> itemsforday = this[dayofweek].ToList();

                // count them up so we can verify at least one valid ExecutionWindowItem
                countvalid += itemsforday.Count();

                if (itemsforday.Count > 1)
                {
                    // Items are sorted by start time, so it is enough to compare each start with
                    // the end of the item just before it. A start equal to the previous end counts
                    // as no overlap.
                    TimeSpan endtime = itemsforday[0].EndTimeOfDay;

                    for (int i = 1; i < itemsforday.Count; i++)
                    {
                        // the sorted in-memory collection is sorted by Start time, so we know it's sorted correctly, which is nice.
                        // we can check against the end of the one before it.
                        if (itemsforday[i].StartTimeOfDay < endtime)
                        {
                            Utilities.Log(LogLevel.Warning, "Execution Window Template {0}: Item {1} Start is before {2} End", _templateid, itemsforday[i].ToString(), itemsforday[i - 1].ToString());
                            validate = true;
                            break;
                        }
                        endtime = itemsforday[i].EndTimeOfDay;
                    }
                }
                if (validate)
                {
                    break;
                }
            }
            if (countvalid == 0)
            {
                Utilities.Log(LogLevel.Warning, "Execution Window Template {0}: no Execution Window Items", _templateid);
            }

            // A template passes only with no overlap and at least one item on some day; the local
            // named validate is true when an overlap was found.
            return !validate && countvalid > 0;
        }

        /// <summary>
        /// Compare by start time
        /// </summary>
        /// <returns>-1 if left start time is earlier than right, 1 if right is earlier than left, 0 if they are equal</returns>
        private int compareByStartTime(ExecutionWindowItem left, ExecutionWindowItem right)
        {
            // Items with equal start times compare as 0, so List.Sort, which is not stable, may
            // put them in any order.
            int compare = 0;
            if (left.StartTimeOfDay < right.StartTimeOfDay)
            {
                compare = -1;
            }
            else if (left.StartTimeOfDay > right.StartTimeOfDay)
            {
                compare = 1;
            }
            return compare;
        }

    }

}

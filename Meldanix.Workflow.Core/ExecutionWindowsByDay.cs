using System;
using System.Collections.Generic;
using Meldanix.Core;
using Meldanix.Data.Legacy;
using Meldanix.Workflow.Shared;


namespace Meldanix.Workflow.Core
{
    /// <summary>
    /// Stores a set of execution windows in a sorted by day of week list for easier processing.
    /// </summary>
    internal class ExecutionWindowsByDay : SortedDictionary<DayOfWeek, ExecutionWindowList>
    {
        /// <summary>
        /// Default constructor for <see cref="ExecutionWindowsByDay"/> object.
        /// </summary>
        /// <remarks>If the list of execution windows contained exactly one instance
        /// and it covered the entire day every day, it would contain
        /// 7 full entries.
        /// </remarks>
        public ExecutionWindowsByDay() : base()
        {
            // All seven days are added up front, so lookups by any DayOfWeek never miss.
            this[DayOfWeek.Monday] = new ExecutionWindowList();
            this[DayOfWeek.Tuesday] = new ExecutionWindowList();
            this[DayOfWeek.Wednesday] = new ExecutionWindowList();
            this[DayOfWeek.Thursday] = new ExecutionWindowList();
            this[DayOfWeek.Friday] = new ExecutionWindowList();
            this[DayOfWeek.Saturday] = new ExecutionWindowList();
            this[DayOfWeek.Sunday] = new ExecutionWindowList();
        }


        /// <summary>
        /// Sorts an additional <see cref="ExecutionWindow"/> into the
        /// <see cref="ExecutionWindowsByDay"/> object.
        /// </summary>
        /// <param name="executionWindow">The execution window to sort.</param>
        public void Add(ExecutionWindow executionWindow)
        {
            Guard.DoNotVerify(executionWindow);
            // Don't sort invalid execution windows.
            if (!executionWindow.IsValid)
                return;
            // For each day of week
            for (int i = 0; i < (int)DayOfWeek.Saturday + 1; i++)
            {
                DayOfWeek dayOfWeek = (DayOfWeek) i;
                if (executionWindow.ExecutesOn(dayOfWeek))
                {
                    DataObjectListBase<ExecutionWindow> list = (DataObjectListBase<ExecutionWindow>) this[dayOfWeek];
                    // Add this execution window to that day of the week
                    list.Add(executionWindow);
                    // Resort the list of execution widows for that day of week.
                    list.Sort(CompareByStartTime);
                }
            }
        }


        /// <summary>
        /// Returns an <see cref="ExecutionWindowList"/> corrisponding to the specified
        /// <see cref="DayOfWeek"/>.
        /// </summary>
        /// <param name="dayOfWeek">The day of week whose
        /// <see cref="ExecutionWindowList"/> will be retreived.</param>
        /// <returns></returns>
        public ExecutionWindowList GetExecutionWindowListForDayOfWeek(DayOfWeek dayOfWeek)
        {
            Guard.DoNotVerify(dayOfWeek);
            return (ExecutionWindowList)this[dayOfWeek];
        }


        /// <summary>
        /// Returns True if the dateTime argument passed lies within any of the execution windows contained in the object,
        /// Otherwise returns false.
        /// </summary>
        /// <param name="dateTime">The DateTime argument to check.</param>
        /// <returns></returns>
        public bool IsDateTimeWithinExecutionWindow(DateTime dateTime)
        {
            // Get the execution window list for that day of week.
            ExecutionWindowList todaysList = GetExecutionWindowListForDayOfWeek(dateTime.DayOfWeek);

            bool isDateWithinExecutionWindow = false;
            // For each one
            foreach (ExecutionWindow executionWindow in todaysList)
            {
                // If the time component of the datetimeArgument is within the start and endtime, it is valid
                if (dateTime.TimeOfDay >= executionWindow.StartTime &&
                    dateTime.TimeOfDay <= executionWindow.EndTime)
                {
                    isDateWithinExecutionWindow = true;
                    break;
                }
            }

            return isDateWithinExecutionWindow;
        }


        /// <summary>
        /// Gets the next datetime the timer should execute based on its execution window.
        /// </summary>
        /// <param name="dataSourceName">The name of the datasource.</param>
        /// <param name="dateTime">Datetime from which to being the search for the next time the timer should execute on.</param>
        /// <returns>The next execution window.</returns>
        public DateTime GetDateTimeOfNextExecutionWindow(string dataSourceName, DateTime dateTime)
        {
            Guard.DoNotVerify(dataSourceName);

            if (IsDateTimeWithinExecutionWindow(dateTime))
            {
                // If the specified datetime is inside the execution window, return the current DataSource Time.
                return DataSource.GetDataSourceTime(dataSourceName);
            }

            DateTime returnVal = DateTime.MaxValue;
            int daysOut = 0;
            int start = (int) dateTime.DayOfWeek;
            // Scans eight days, start day included twice, so the same weekday a week later can be
            // found.
            int end = start + 7;
            for (int i = start; i <= end; i++)
            {
                DayOfWeek dayOfWeek = (DayOfWeek) (i % 7);
                ExecutionWindowList executionWindowList = this[dayOfWeek];
                // With no windows at all, every day is skipped and the result stays
                // DateTime.MaxValue.
                if (executionWindowList.Count == 0)
                {
                    daysOut++;
                    continue;
                }

                // On the first pass over today, only windows that start at or after the current
                // time qualify; on the eighth pass today is treated like any other day.
                if (dateTime.DayOfWeek == dayOfWeek && i < end)
                {
                    bool foundNextExecutionWindow = false;
                    foreach (ExecutionWindow executionWindow in executionWindowList)
                    {
                        if (dateTime.TimeOfDay <= executionWindow.StartTime)
                        {
                            returnVal = new DateTime(
                                dateTime.Year,
                                dateTime.Month,
                                dateTime.Day,
                                executionWindow.StartTime.Hours,
                                executionWindow.StartTime.Minutes,
                                0);

                            foundNextExecutionWindow = true;
                            break;
                        }
                    }

                    if (foundNextExecutionWindow)
                    {
                        // Found a good execution window... break
                        break;
                    }

                    daysOut++;
                }
                else
                {
                    // On a later day the earliest window, first in the sorted list, is chosen.
                    TimeSpan executionWindowTimeOfDay = executionWindowList[0].StartTime;

                    returnVal = new DateTime(
                        dateTime.Year,
                        dateTime.Month,
                        dateTime.Day,
                        executionWindowTimeOfDay.Hours,
                        executionWindowTimeOfDay.Minutes,
                        0);

                    // Example: Friday at 18:00 with windows only on Monday at 08:00 gives daysOut
                    // 3, so the result is Monday 08:00.
                    returnVal = returnVal + new TimeSpan(daysOut, 0, 0, 0);
                    break;
                }
            }

            return returnVal;
        }

        /// <summary>
        /// Comparision delegate for .NET's Sort method.
        /// </summary>
        /// <param name="left"></param>
        /// <param name="right"></param>
        /// <returns></returns>
        private int CompareByStartTime(ExecutionWindow left, ExecutionWindow right)
        {
            Guard.DoNotVerify(left);
            Guard.DoNotVerify(right);

            // Windows with equal start times compare equal, so their order after sorting is not
            // fixed.
            if (left.StartTime < right.StartTime)
                return -1;
            else if (left.StartTime > right.StartTime)
                return 1;
            else
                return 0;
        }
    }
}

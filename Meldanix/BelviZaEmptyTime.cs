using System;
using Meldanix.Public;

namespace Meldanix
{
    /// <summary>
    /// The platform's empty date: the value the data layer reads for a NULL date column and
    /// writes for a date that is not set (1 January 1964), and its epoch form.
    /// </summary>
    public static class BelviZaEmptyTime
    {
        /// <summary>
        /// The empty date, 1 January 1964 at 00:00:00.
        /// </summary>
        public static readonly DateTime Value = new DateTime(1964, 1, 1, 0, 0, 0, 0);

        /// <summary>
        /// The exit time the workflow log query gives a work item still in its queue: a date in
        /// the distant future (1 January 2164), so such rows sort as the newest.
        /// </summary>
        public static readonly DateTime WorkflowExitNullValue = new DateTime(2164, 1, 1);

        /// <summary>
        /// True when the date is the empty date.
        /// </summary>
        public static bool IsBelviZaNull(this DateTime value)
        {
            return value == Value;
        }

        /// <summary>
        /// True when a workflow exit time means the item has not left its queue: either the
        /// empty date stored in the log or the value the log query puts in its place.
        /// </summary>
        public static bool IsWorkflowExitNull(DateTime value)
        {
            return value == WorkflowExitNullValue || IsBelviZaNull(value);
        }

        /// <summary>
        /// The date as seconds since 1 January 1970, as Meldanix.Public.Utility counts them.
        /// </summary>
        public static long ToEpochTime(this DateTime value)
        {
            return Utility.DateTimeToEpoch(value);
        }

        /// <summary>
        /// The date of a count of seconds since 1 January 1970, as Meldanix.Public.Utility reads it.
        /// </summary>
        public static DateTime FromEpochTime(this long epoch)
        {
            return Utility.EpochToDateTime(epoch);
        }
    }
}

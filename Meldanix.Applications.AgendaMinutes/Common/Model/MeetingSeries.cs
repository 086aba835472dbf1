using System;

namespace Meldanix.Applications.AgendaMinutes.Common.Model {
    /// <summary>
    /// The recurrence of a meeting saved as a series: how far apart its meetings are, and where
    /// the series ends (an end date, or a number of meetings counting the first).
    /// </summary>
    public class MeetingSeries {
        /// <summary>What one step of the series counts in.</summary>
        public MeetingRecurrence Recurrence { get; set; } = MeetingRecurrence.Weekly;

        /// <summary>How many of those units lie between two meetings; less than 1 counts as 1.</summary>
        public int Interval { get; set; } = 1;

        /// <summary>True when the series ends at <see cref="EndDate"/>, false when it ends after
        /// <see cref="NumberOfOccurences"/> meetings.</summary>
        public bool IsRangeOfDates { get; set; }

        public DateTime EndDate { get; set; }

        public int NumberOfOccurences { get; set; }
    }
}

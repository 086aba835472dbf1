using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Scheduler.Flags;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// One time span of an execution window: from a start to an end time of day (on the empty
    /// date) on chosen days of the week, kept as its schedexecutionwindow row.
    /// </summary>
    public class ExecutionWindowItemInfo {
        /// <summary>The longest span an item may cover: a whole day less its last minute.</summary>
        public static readonly TimeSpan MAX_INTERVAL = new TimeSpan(23, 59, 0);

        private static readonly Dictionary<DayOfWeek, DayOfWeekFlags> _flags = new Dictionary<DayOfWeek, DayOfWeekFlags> {
            { DayOfWeek.Sunday, DayOfWeekFlags.Sunday },
            { DayOfWeek.Monday, DayOfWeekFlags.Monday },
            { DayOfWeek.Tuesday, DayOfWeekFlags.Tuesday },
            { DayOfWeek.Wednesday, DayOfWeekFlags.Wednesday },
            { DayOfWeek.Thursday, DayOfWeekFlags.Thursday },
            { DayOfWeek.Friday, DayOfWeekFlags.Friday },
            { DayOfWeek.Saturday, DayOfWeekFlags.Saturday }
        };

        public ExecutionWindowItemInfo() {
            DataObject = new schedexecutionwindow {
                schedexecutionstart = BelviZaEmptyTime.Value,
                schedexecutionend = BelviZaEmptyTime.Value
            };
        }

        public ExecutionWindowItemInfo(schedexecutionwindow dataObject) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        /// <summary>The item's row.</summary>
        public schedexecutionwindow DataObject { get; }

        public DateTime StartTime {
            get { return DataObject.schedexecutionstart; }
            set { DataObject.schedexecutionstart = value; }
        }

        public DateTime EndTime {
            get { return DataObject.schedexecutionend; }
            set { DataObject.schedexecutionend = value; }
        }

        /// <summary>The days of the week, as DayOfWeekFlags bits.</summary>
        public long DaysOfWeekFlags {
            get { return DataObject.daysofweek; }
            set { DataObject.daysofweek = value; }
        }

        public bool IsDayOfWeekSet(DayOfWeek dayOfWeek) {
            return FlagUtility.IsFlagSet(DataObject.daysofweek, (long)_flags[dayOfWeek]);
        }

        public bool IsDayOfWeekSet(DayOfWeekFlags dayOfWeek) {
            return FlagUtility.IsFlagSet(DataObject.daysofweek, (long)dayOfWeek);
        }
    }
}

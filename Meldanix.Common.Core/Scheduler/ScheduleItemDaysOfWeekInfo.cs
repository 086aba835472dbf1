using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Runs on chosen days of the week at a time of day (daysofweek holds DayOfWeekFlags).</summary>
    public class ScheduleItemDaysOfWeekInfo : ScheduleItemBaseInfo {
        private static readonly Dictionary<DayOfWeek, DayOfWeekFlags> _flags = new Dictionary<DayOfWeek, DayOfWeekFlags> {
            { DayOfWeek.Sunday, DayOfWeekFlags.Sunday },
            { DayOfWeek.Monday, DayOfWeekFlags.Monday },
            { DayOfWeek.Tuesday, DayOfWeekFlags.Tuesday },
            { DayOfWeek.Wednesday, DayOfWeekFlags.Wednesday },
            { DayOfWeek.Thursday, DayOfWeekFlags.Thursday },
            { DayOfWeek.Friday, DayOfWeekFlags.Friday },
            { DayOfWeek.Saturday, DayOfWeekFlags.Saturday }
        };

        public ScheduleItemDaysOfWeekInfo(int hour, int minute) : base(ScheduleType.SpecificDaysOfWeek) {
            SetTimeOfDay(hour, minute);
        }

        public ScheduleItemDaysOfWeekInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>Sets the days of the week the item runs on, replacing those set before.</summary>
        public void SetDaysOfWeek(params DayOfWeek[] daysOfWeek) {
            long flags = 0;
            foreach (var day in daysOfWeek ?? new DayOfWeek[0]) {
                flags |= (long)_flags[day];
            }
            DataObject.daysofweek = flags;
        }

        /// <summary>The days of the week the item runs on, Sunday first.</summary>
        public IEnumerable<DayOfWeek> GetDaysOfWeek() {
            return _flags.Where(o => FlagUtility.IsFlagSet(DataObject.daysofweek, (long)o.Value)).Select(o => o.Key).OrderBy(o => o).ToList();
        }
    }
}

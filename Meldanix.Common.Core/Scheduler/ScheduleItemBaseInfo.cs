using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// One item of a schedule (when it runs), kept as its scheduleitem row. Each schedule type has
    /// its own subclass that reads and writes the row's columns for that type.
    /// </summary>
    public abstract class ScheduleItemBaseInfo {
        protected ScheduleItemBaseInfo(ScheduleType scheduleType) {
            DataObject = new scheduleitem {
                scheduletype = (long)scheduleType,
                executeat = BelviZaEmptyTime.Value
            };
        }

        protected ScheduleItemBaseInfo(scheduleitem dataObject) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        /// <summary>The item's row.</summary>
        protected scheduleitem DataObject { get; }

        public ScheduleType ScheduleType {
            get { return (ScheduleType)DataObject.scheduletype; }
        }

        /// <summary>The time of day the item runs at (on the empty date), or the date and time for a specific date.</summary>
        public DateTime ExecuteAt {
            get { return DataObject.executeat; }
        }

        /// <summary>The row to store for this item.</summary>
        public scheduleitem ToDataObject() {
            return DataObject;
        }

        protected void SetTimeOfDay(int hour, int minute) {
            DataObject.executeat = SchedulerCommonUtils.CreateDateTimeFromTime(hour, minute);
        }
    }
}

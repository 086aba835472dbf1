using System;
using Meldanix.Common.Core.Scheduler.Enumerations;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>Runs once, at a date and time.</summary>
    public class ScheduleItemSpecificDateInfo : ScheduleItemBaseInfo {
        public ScheduleItemSpecificDateInfo(DateTime dateTime) : base(ScheduleType.SpecificDate) {
            DataObject.executeat = dateTime;
        }

        public ScheduleItemSpecificDateInfo(scheduleitem dataObject) : base(dataObject) {
        }

        /// <summary>The date and time the item runs at.</summary>
        public DateTime DateTime {
            get { return DataObject.executeat; }
        }
    }
}

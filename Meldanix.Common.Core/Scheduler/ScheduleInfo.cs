using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// A schedule (when tasks run) as the administration API hands it out and takes it in: its
    /// row (DataObject) and its items. A named schedule can be shared by tasks; an ad hoc one
    /// belongs to one task.
    /// </summary>
    public class ScheduleInfo {
        private readonly List<ScheduleItemBaseInfo> _items = new List<ScheduleItemBaseInfo>();

        /// <summary>A new schedule, not yet stored.</summary>
        public ScheduleInfo(bool isAdHoc = false) {
            DataObject = new schedulerschedule();
            IsAdHoc = isAdHoc;
        }

        /// <summary>A stored schedule built from its row and the names of the users who created and last changed it.</summary>
        public ScheduleInfo(schedulerschedule dataObject, string createdUserName, string lastUpdatedUserName) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
            CreatedUserName = createdUserName;
            LastUpdatedUserName = lastUpdatedUserName;
        }

        /// <summary>The schedule's row.</summary>
        public schedulerschedule DataObject { get; }

        public long ID {
            get { return DataObject.schedulenum; }
            set { DataObject.schedulenum = value; }
        }

        public string Name {
            get { return DataObject.schedulename; }
            set { DataObject.schedulename = value; }
        }

        public string Description {
            get { return DataObject.scheduledesc; }
            set { DataObject.scheduledesc = value; }
        }

        /// <summary>True for a schedule that belongs to one task only.</summary>
        public bool IsAdHoc {
            get { return FlagUtility.IsFlagSet(DataObject.flags, ScheduleFlags.AdHocSchedule); }
            set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, ScheduleFlags.AdHocSchedule, value); }
        }

        public DateTime CreatedDate {
            get { return DataObject.createddate; }
        }

        public string CreatedUserName { get; }

        public DateTime LastUpdatedDate {
            get { return DataObject.updateddate; }
        }

        public string LastUpdatedUserName { get; }

        /// <summary>The schedule's items; all of one schedule type.</summary>
        public List<ScheduleItemBaseInfo> Items {
            get { return _items; }
        }

        public void AddItem(ScheduleItemBaseInfo item) {
            if (item == null) {
                throw new ArgumentNullException(nameof(item));
            }
            _items.Add(item);
        }

        /// <summary>The business calendar of an every-N-business-days schedule, else the stored one.</summary>
        public long CalendarID {
            get {
                var businessDays = _items.OfType<ScheduleItemEveryNBusinessDaysInfo>().FirstOrDefault();
                return businessDays == null ? DataObject.wcalnum : businessDays.CalendarID;
            }
        }

        /// <summary>The kind of schedule as shown to users, from the type of its first item.</summary>
        public ScheduleType ScheduleType {
            get {
                var first = _items.FirstOrDefault();
                if (first == null) {
                    return ScheduleType.FullCalendar;
                }
                switch (first.ScheduleType) {
                    case ScheduleType.EveryNMinutes: return ScheduleType.Minutely;
                    case ScheduleType.EveryNHours: return ScheduleType.Hourly;
                    case ScheduleType.EveryNDays: return ScheduleType.Daily;
                    case ScheduleType.EveryNBusinessDays: return ScheduleType.WeekDay;
                    case ScheduleType.SpecificDaysOfWeek: return ScheduleType.Weekly;
                    case ScheduleType.SpecificDaysOfMonth: return ScheduleType.Monthly;
                    case ScheduleType.SpecificWeekDaysOfMonth: return ScheduleType.MonthlyDayRelative;
                    case ScheduleType.SpecificDaysOfYear: return ScheduleType.Annual;
                    default: return ScheduleType.FullCalendar;
                }
            }
        }

        /// <summary>Checks what a schedule needs before it is stored.</summary>
        public void Validate() {
            if (!IsAdHoc && string.IsNullOrWhiteSpace(Name)) {
                throw new ArgumentException("The schedule has no name");
            }
            if (_items.Count == 0) {
                throw new ArgumentException("The schedule has no items");
            }
            if (_items.Select(o => o.ScheduleType).Distinct().Count() > 1) {
                throw new ArgumentException("The items of a schedule must all be of one type");
            }
        }

        public override string ToString() {
            return string.Format("{0} ({1})", Name, ID);
        }
    }
}

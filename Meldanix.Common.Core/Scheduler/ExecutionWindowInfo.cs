using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Flags;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// An execution window (the times in which a task may run) as the administration API hands it
    /// out and takes it in: its schedexecwindtemplate row and its items. A named window can be
    /// shared by tasks; an ad hoc one belongs to one task.
    /// </summary>
    public class ExecutionWindowInfo {
        private readonly List<ExecutionWindowItemInfo> _items = new List<ExecutionWindowItemInfo>();

        /// <summary>A new window, not yet stored.</summary>
        public ExecutionWindowInfo() {
            DataObject = new schedexecwindtemplate();
        }

        /// <summary>A stored window built from its rows and the names of the users who created and last changed it.</summary>
        public ExecutionWindowInfo(schedexecwindtemplate dataObject, IEnumerable<schedexecutionwindow> items, string createdUserName, string lastUpdatedUserName) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
            if (items != null) {
                _items.AddRange(items.Select(o => new ExecutionWindowItemInfo(o)));
            }
            CreatedUserName = createdUserName;
            LastUpdatedUserName = lastUpdatedUserName;
        }

        /// <summary>The window's row.</summary>
        public schedexecwindtemplate DataObject { get; }

        public long ID {
            get { return DataObject.execwindtemplnum; }
            set { DataObject.execwindtemplnum = value; }
        }

        public string Name {
            get { return DataObject.execwindtemplname; }
            set { DataObject.execwindtemplname = value; }
        }

        public string Description {
            get { return DataObject.execwindtempldesc; }
            set { DataObject.execwindtempldesc = value; }
        }

        /// <summary>True for a window that belongs to one task only.</summary>
        public bool IsAdHoc {
            get { return FlagUtility.IsFlagSet(DataObject.flags, ExecutionWindowFlags.AdHoc); }
            set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, ExecutionWindowFlags.AdHoc, value); }
        }

        /// <summary>True when a running task is stopped at once when the window ends.</summary>
        public bool StopImmediatelyAtEnd {
            get { return FlagUtility.IsFlagSet(DataObject.flags, ExecutionWindowFlags.StopImmediatelyAtEnd); }
            set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, ExecutionWindowFlags.StopImmediatelyAtEnd, value); }
        }

        public DateTime CreatedDate {
            get { return DataObject.createddate; }
        }

        public string CreatedUserName { get; }

        public DateTime LastUpdatedDate {
            get { return DataObject.updateddate; }
        }

        public string LastUpdatedUserName { get; }

        public List<ExecutionWindowItemInfo> Items {
            get { return _items; }
        }

        public void Add(ExecutionWindowItemInfo item) {
            if (item == null) {
                throw new ArgumentNullException(nameof(item));
            }
            _items.Add(item);
        }

        /// <summary>Checks what a window needs before it is stored.</summary>
        public void Validate() {
            if (!IsAdHoc && string.IsNullOrWhiteSpace(Name)) {
                throw new ArgumentException("The execution window has no name");
            }
            if (_items.Count == 0) {
                throw new ArgumentException("The execution window has no items");
            }
            foreach (var item in _items) {
                var interval = item.EndTime.TimeOfDay - item.StartTime.TimeOfDay;
                if (interval <= TimeSpan.Zero || interval > ExecutionWindowItemInfo.MAX_INTERVAL) {
                    throw new ArgumentException("An execution window item must end after it starts, on the same day");
                }
                if ((item.DaysOfWeekFlags & 0x7F) == 0) {
                    throw new ArgumentException("An execution window item has no days of the week");
                }
            }
        }

        public override string ToString() {
            return string.Format("{0} ({1})", Name, ID);
        }
    }
}

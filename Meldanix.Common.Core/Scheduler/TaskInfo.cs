using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Common.Core.Scheduler.Flags;
using Meldanix.Types;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// A scheduler task as the administration API hands it out and takes it in: the task's row
    /// (DataObject) with its schedules, execution window, user groups, run information and the
    /// configuration of its task type.
    /// </summary>
    public class TaskInfo {
        private readonly List<ScheduleInfo> _adhocSchedules = new List<ScheduleInfo>();
        private readonly List<long> _asignedUserGroupIDs = new List<long>();
        private long[] _namedScheduleIDs = new long[0];
        private long _namedExecutionWindowID;

        /// <summary>A new task, not yet stored.</summary>
        public TaskInfo() {
            DataObject = new schedulertask();
            RuntimeInfoList = new TaskRuntimeInfo[0];
        }

        /// <summary>A stored task built from its row, its run information and the names of the users who created and last changed it.</summary>
        public TaskInfo(schedulertask dataObject, IEnumerable<TaskRuntimeInfo> runtimeInfoList, string createdUserName, string lastUpdatedUserName) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
            RuntimeInfoList = runtimeInfoList == null ? new TaskRuntimeInfo[0] : runtimeInfoList.ToArray();
            CreatedUserName = createdUserName;
            LastUpdatedUserName = lastUpdatedUserName;
        }

        /// <summary>The task's row.</summary>
        public schedulertask DataObject { get; }

        public long ID {
            get { return DataObject.schedtasknum; }
            set { DataObject.schedtasknum = value; }
        }

        public string Name {
            get { return DataObject.schedtaskname; }
            set { DataObject.schedtaskname = value; }
        }

        public string Description {
            get { return DataObject.schedtaskdesc; }
            set { DataObject.schedtaskdesc = value; }
        }

        public SchedulerTaskType TaskType {
            get { return (SchedulerTaskType)DataObject.schedtasktype; }
            set { DataObject.schedtasktype = (long)value; }
        }

        /// <summary>The task group (worker pool) that runs the task.</summary>
        public long TaskGroupID {
            get { return DataObject.workerpoolnum; }
            set { DataObject.workerpoolnum = value; }
        }

        public DateTime StartDateTime {
            get { return DataObject.effectivedatestart; }
            set { DataObject.effectivedatestart = value; }
        }

        public DateTime EndDateTime {
            get { return DataObject.effectivedateend; }
            set { DataObject.effectivedateend = value; }
        }

        /// <summary>True when processing stops at once when the task expires.</summary>
        public bool FinishProcessingImmediately {
            get { return FlagUtility.IsFlagSet(DataObject.flags, SchedulerTaskFlags.EndProcessingImmediately); }
            set { DataObject.flags = FlagUtility.SetFlag(DataObject.flags, SchedulerTaskFlags.EndProcessingImmediately, value); }
        }

        public DateTime CreatedDate {
            get { return DataObject.createddate; }
        }

        public string CreatedUserName { get; }

        public DateTime LastUpdatedDate {
            get { return DataObject.updateddate; }
        }

        public string LastUpdatedUserName { get; }

        /// <summary>The schedules that belong to this task only.</summary>
        public List<ScheduleInfo> AdhocSchedules {
            get { return _adhocSchedules; }
        }

        /// <summary>The IDs of the named (shared) schedules the task runs on.</summary>
        public long[] NamedScheduleIDs {
            get { return _namedScheduleIDs; }
            set { _namedScheduleIDs = value ?? new long[0]; }
        }

        /// <summary>Sets the named schedules the task runs on.</summary>
        public void SetNamedSchedules(IEnumerable<ScheduleInfo> schedules) {
            NamedScheduleIDs = schedules == null ? new long[0] : schedules.Select(o => o.ID).ToArray();
        }

        /// <summary>The execution window that belongs to this task only, or null.</summary>
        public ExecutionWindowInfo AdhocExecutionWindow { get; set; }

        /// <summary>The named execution window the task runs in, or 0.</summary>
        public long NamedExecutionWindowID {
            get { return _namedExecutionWindowID; }
            set {
                _namedExecutionWindowID = value;
                DataObject.execwindtemplnum = value;
            }
        }

        /// <summary>The user groups the task is assigned to.</summary>
        public List<long> AsignedUserGroupIDs {
            get { return _asignedUserGroupIDs; }
        }

        /// <summary>The configuration of the task's type, as an element.</summary>
        public Element ProviderTypeConfiguration { get; set; }

        /// <summary>Run information per schedule.</summary>
        public TaskRuntimeInfo[] RuntimeInfoList { get; }

        /// <summary>Checks what a task needs before it is stored.</summary>
        public void Validate() {
            if (string.IsNullOrWhiteSpace(Name)) {
                throw new TaskValidationException("The task has no name");
            }
            if (!Enum.IsDefined(typeof(SchedulerTaskType), TaskType)) {
                throw new TaskValidationException("The task type is not valid");
            }
        }

        public override string ToString() {
            return string.Format("{0} ({1})", Name, ID);
        }
    }
}

using System;
using Meldanix.Types;
using FenteLor;

namespace Meldanix.Common.Core.Scheduler.SchedulerTasks {
    /// <summary>
    /// Settings of a purge-execution-history task: which task group's history it purges, and how
    /// much of it (stored in schedpurgeexectask; as an element for clients).
    /// </summary>
    public class PurgeExecutionHistoryTaskConfiguration : ModelBase, ISchedulerTaskConfiguration {
        /// <summary>How much history a run purges.</summary>
        public enum PurgeTypeEnum {
            /// <summary>History older than the first of last month.</summary>
            LastMonth = 0,
            /// <summary>History older than the first of the month three months back.</summary>
            LastThreeMonths = 1,
            /// <summary>History older than the first of January of last year.</summary>
            LastYear = 2,
            /// <summary>All history.</summary>
            All = 3,
            /// <summary>The history of the whole task group, as the system purge task is set up.</summary>
            WholeGroup = 4,
        }

        private const string TaskIDName = "TaskID";
        private const string TaskGroupIDName = "TaskGroupID";
        private const string PurgeTypeName = "PurgeType";

        public PurgeExecutionHistoryTaskConfiguration() {
        }

        /// <summary>Settings sent by a client as an element.</summary>
        public PurgeExecutionHistoryTaskConfiguration(Element element) : base(element) {
        }

        /// <summary>Settings read from the task's stored row.</summary>
        public PurgeExecutionHistoryTaskConfiguration(schedpurgeexectask dataObject) {
            if (dataObject == null) {
                throw new ArgumentNullException(nameof(dataObject));
            }
            TaskID = dataObject.schedtasknum;
            TaskGroupID = dataObject.workerpoolnum;
            PurgeType = (PurgeTypeEnum)dataObject.purgetype;
        }

        /// <summary>New settings for a task group and purge type.</summary>
        public static PurgeExecutionHistoryTaskConfiguration Create(long taskGroupID, PurgeTypeEnum purgeType) {
            return new PurgeExecutionHistoryTaskConfiguration {
                TaskGroupID = taskGroupID,
                PurgeType = purgeType
            };
        }

        public long TaskID {
            get { return GetValue<long>(TaskIDName); }
            set { SetValue(TaskIDName, value); }
        }

        /// <summary>The task group whose execution history is purged.</summary>
        public long TaskGroupID {
            get { return GetValue<long>(TaskGroupIDName); }
            set { SetValue(TaskGroupIDName, value); }
        }

        public PurgeTypeEnum PurgeType {
            get { return (PurgeTypeEnum)GetValue<long>(PurgeTypeName); }
            set { SetValue(PurgeTypeName, (long)value); }
        }

        public Element ToElement() {
            return BackingElement;
        }
    }
}

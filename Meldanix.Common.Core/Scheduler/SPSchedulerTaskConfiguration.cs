using System;
using FenteLor;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler {
    /// <summary>
    /// Settings of a capture process timer task: the timer (sptimer) it runs; kept as the task's
    /// spschedulertask row and sent to clients as an element.
    /// </summary>
    public class SPSchedulerTaskConfiguration : ISchedulerTaskConfiguration {
        private const string TaskIDName = "TaskID";
        private const string TimerIDName = "TimerID";

        public SPSchedulerTaskConfiguration() : this(new spschedulertask()) {
        }

        /// <summary>Settings read from the task's stored row.</summary>
        public SPSchedulerTaskConfiguration(spschedulertask dataObject) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        /// <summary>Settings sent by a client as an element; a missing value reads as 0.</summary>
        public SPSchedulerTaskConfiguration(Element element) : this() {
            if (element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            TaskID = Convert.ToInt64(element[TaskIDName]);
            TimerID = Convert.ToInt64(element[TimerIDName]);
        }

        /// <summary>The task's row.</summary>
        public spschedulertask DataObject { get; }

        public long TaskID {
            get { return DataObject.schedtasknum; }
            set { DataObject.schedtasknum = value; }
        }

        public long TimerID {
            get { return DataObject.sptimernum; }
            set { DataObject.sptimernum = value; }
        }

        public Element ToElement() {
            var element = new Element("SPSchedulerTaskConfiguration");
            element[TaskIDName] = TaskID;
            element[TimerIDName] = TimerID;
            return element;
        }
    }
}

using System;
using FenteLor;
using Meldanix.Types;
using Meldanix.Workflow.Scheduler;

namespace Meldanix.Common.Core.Scheduler.Workflow {
    /// <summary>
    /// Settings of a workflow timer task: the timer it runs and, when positive, the one queue
    /// (lifecycle state) it is limited to; kept as the task's wfschedulertask row and sent to
    /// clients as an element.
    /// </summary>
    public class WFSchedulerTaskConfiguration : ISchedulerTaskConfiguration, IWFSchedulerTaskConfiguration {
        private const string TaskIDName = "TaskID";
        private const string TimerIDName = "TimerID";
        private const string QueueIDName = "QueueID";

        public WFSchedulerTaskConfiguration() : this(new wfschedulertask()) {
        }

        /// <summary>Settings read from the task's stored row.</summary>
        public WFSchedulerTaskConfiguration(wfschedulertask dataObject) {
            DataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
        }

        /// <summary>Settings sent by a client as an element; a missing value reads as 0.</summary>
        public WFSchedulerTaskConfiguration(Element element) : this() {
            if (element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            TaskID = Convert.ToInt64(element[TaskIDName]);
            TimerID = Convert.ToInt64(element[TimerIDName]);
            QueueID = Convert.ToInt64(element[QueueIDName]);
        }

        /// <summary>The task's row.</summary>
        public wfschedulertask DataObject { get; }

        public long TaskID {
            get { return DataObject.schedtasknum; }
            set { DataObject.schedtasknum = value; }
        }

        public long TimerID {
            get { return DataObject.timernum; }
            set { DataObject.timernum = value; }
        }

        /// <summary>The queue (lifecycle state) the timer is limited to; 0 for all its queues.</summary>
        public long QueueID {
            get { return DataObject.statenum; }
            set { DataObject.statenum = value; }
        }

        public Element ToElement() {
            var element = new Element("WFSchedulerTaskConfiguration");
            element[TaskIDName] = TaskID;
            element[TimerIDName] = TimerID;
            element[QueueIDName] = QueueID;
            return element;
        }

        /// <summary>
        /// The element of these settings with another queue ID in it; the settings stay as they are.
        /// </summary>
        public Element CreateElementUpdateQueueID(long queueID) {
            var element = ToElement();
            element[QueueIDName] = queueID;
            return element;
        }

        public IWFSchedulerTaskConfiguration Clone() {
            return new WFSchedulerTaskConfiguration(new wfschedulertask {
                schedtasknum = TaskID,
                timernum = TimerID,
                statenum = QueueID
            });
        }

        /// <summary>The settings as their element, when an element is asked for; else null.</summary>
        public T Serialize<T>() where T : class {
            return ToElement() as T;
        }
    }
}

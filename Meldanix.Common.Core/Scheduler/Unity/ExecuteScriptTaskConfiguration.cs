using System;
using Meldanix.Types;

namespace Meldanix.Common.Core.Scheduler.Unity {
    /// <summary>
    /// Settings of a scheduler task that runs a Unity script: the task and the scripted operation
    /// it executes; stored as the task's unityschedulertask row and sent to clients as an element.
    /// </summary>
    public class ExecuteScriptTaskConfiguration : ISchedulerTaskConfiguration {
        private const string TaskIDName = "TaskID";
        private const string OperationIDName = "OperationID";

        public ExecuteScriptTaskConfiguration(long taskID, long operationID) {
            TaskID = taskID;
            OperationID = operationID;
        }

        /// <summary>
        /// Settings sent by a client as an element. A missing or unreadable value throws, so that
        /// no invalid configuration is made from it.
        /// </summary>
        public ExecuteScriptTaskConfiguration(Element element) {
            if (element == null) {
                throw new ArgumentNullException(nameof(element));
            }
            TaskID = Convert.ToInt64(element[TaskIDName] ?? throw new FormatException(TaskIDName + " is missing."));
            OperationID = Convert.ToInt64(element[OperationIDName] ?? throw new FormatException(OperationIDName + " is missing."));
        }

        public long TaskID { get; set; }
        public long OperationID { get; set; }

        public Element ToElement() {
            var element = new Element("ExecuteScriptTaskConfiguration");
            element[TaskIDName] = TaskID;
            element[OperationIDName] = OperationID;
            return element;
        }
    }
}

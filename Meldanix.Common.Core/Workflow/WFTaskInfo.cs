using Meldanix.Common.Core.Scheduler;
using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// A Unity Scheduler task as the workflow configuration sees it (the tasks that use a workflow
    /// timer).
    /// </summary>
    public class WFTaskInfo
    {
        /// <summary>Takes the task's ID.</summary>
        public WFTaskInfo(TaskInfo task)
        {
            ID = task.ID;
        }

        /// <summary>Reads the task from the element <see cref="ToElement"/> made.</summary>
        public WFTaskInfo(Element element)
        {
            ID = element.GetRequestProperty(nameof(ID), 0L);
        }

        /// <summary>Gets the ID of the scheduler task.</summary>
        public long ID { get; }

        /// <summary>Writes the task to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("WFTaskInfo");
            element[nameof(ID)] = ID;
            return element;
        }
    }
}

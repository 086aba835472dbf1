using Meldanix.Common.Core.Scheduler;
using Meldanix.Types;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// A Unity Scheduler schedule as the workflow configuration sees it (the schedules of a task).
    /// </summary>
    public class WFScheduleInfo
    {
        /// <summary>Takes the schedule's ID.</summary>
        public WFScheduleInfo(ScheduleInfo schedule)
        {
            ID = schedule.ID;
        }

        /// <summary>Reads the schedule from the element <see cref="ToElement"/> made.</summary>
        public WFScheduleInfo(Element element)
        {
            ID = element.GetRequestProperty(nameof(ID), 0L);
        }

        /// <summary>Gets the ID of the schedule.</summary>
        public long ID { get; }

        /// <summary>Writes the schedule to an element.</summary>
        public Element ToElement()
        {
            var element = new Element("WFScheduleInfo");
            element[nameof(ID)] = ID;
            return element;
        }
    }
}

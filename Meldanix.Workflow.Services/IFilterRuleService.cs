using System.Collections.Generic;

namespace Meldanix.Workflow.Services {
    /// <summary>
    /// Service that allow for restricting items based on configuration in the task list.
    /// </summary>
    public interface IFilterRuleService {
        /// <summary>
        /// Filter restricts items in the SR
        /// </summary>
        /// <param name="session"></param>
        /// <param name="queue"></param>
        /// <param name="taskList"></param>
        /// <param name="items"></param>
        ICoreObjectList<ITaskList> Filter(ISession session, IQueue queue, IEnumerable<ITaskList> taskList, IEnumerable<IWorkItem> items);
    }
}

/*
 * Extends a task list, which is also a task, with a write-only setter that marks it as an abort
 * task list.
 */
using Meldanix.Data;
using Meldanix.Web;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Internal
{
    internal interface ITaskListPriv : ITaskList, ITask
    {
        bool IsAbortTaskList { set; }
    }
}

using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.TaskExecution;
namespace Meldanix.Workflow.Services
{
    /// <summary>
    /// Task execution service meant to be utilized by the Workflow API.
    /// </summary>
    public interface ITaskExecutionService
    {
        /// <summary>
        /// Executes the given ad hoc task on the given work items.
        /// </summary>
        /// <param name="session">Session for the work.</param>
        /// <param name="workItems">Work items.</param>
        /// <param name="queue">Queue the ad hoc task is accessible through.</param>
        /// <param name="adhocTask">Task to execute.</param>
        /// <param name="settings">Task execution settings</param>
        /// <returns>A task execution result that indicates if the task was executed completely or has been suspend awaiting user-interaction.</returns>
        TaskExecutionResult ExecuteAdHocTask(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, ITaskList adhocTask, TaskExecutionSettings settings);

        /// <summary>
        /// Executes the given system task on the given work items.
        /// </summary>
        /// <param name="session">Session for the work.</param>
        /// <param name="workItems">Work items.</param>
        /// <param name="systemTask">Task list to execute.</param>
        /// <param name="settings">Task execution settings</param>
        /// <returns>A task execution result that indicates if the task was executed completely or has been suspend awaiting user-interaction.</returns>
        TaskExecutionResult ExecuteSystemTask(ISession session, IEnumerable<IWorkItem> workItems, ITaskList systemTask, TaskExecutionSettings settings);

        /// <summary>
        /// Executes the given API task against a new work item. API tasks provide a way to create a work item from different sources (currently only JSON) or to execute tasks programmatically.
        /// </summary>
        /// <remarks>
        /// Currently, API tasks can only be attached to queues that contain enabled lifecycles and there is no other mechanism to manually execute them through the client.
        /// </remarks>
        /// <param name="session">Session for the work.</param>
        /// <param name="apiTask">API task to execute. This task must be configured with JSON as its source and a queue.</param>
        /// <param name="json">The JSON to use to create a <see cref="IWorkItem"/>. This must match the schema provided by the API task definition, if any.</param>
        /// <param name="settings">Task execution settings.</param>
        /// <returns>A task execution result that indicates if the task was executed completely or has been suspended awaiting user-interaction.</returns>
        TaskExecutionResult ExecuteApiTask(ISession session, IApiTask apiTask, string json, TaskExecutionSettings settings);

        /// <summary>
        /// Resumes the execution of suspended tasks.
        /// </summary>
        /// <param name="session">Session to execute work under.</param>
        /// <param name="suspendedTask">Suspended task.</param>
        /// <returns>A task execution result that indicates if the task was executed completely or has been suspend awaiting user-interaction.</returns>
        TaskExecutionResult ResumeTask(ISession session, ISuspendedTask suspendedTask);

        /// <summary>
        /// <para>Abort processing for a <see cref="ISuspendedTask" />.</para>
        /// <para>This should be used to abort actions left in a <see cref="TaskExecutionResult" /> because of a <see cref="ISuspendedTask" />.</para>
        /// </summary>
        /// <param name="session">Session to execute work under.</param>
        /// <param name="suspendedTask">Suspended task to stop execution on.</param>
        void Abort(ISession session, ISuspendedTask suspendedTask);
    }

    /// <summary>
    /// Engine-only operations kept off the public API. ExecuteFilterRules returns the subset of
    /// adhocTasks that pass the queue's filter rules for the given work items.
    /// </summary>
    internal interface ITaskExecutionServiceInternal : ITaskExecutionService
    {
        ICoreObjectList<ITaskList> ExecuteFilterRules(ISession session, IQueue queue, IEnumerable<IWorkItem> workItems, IEnumerable<ITaskList> adhocTasks);
        /// <summary>
        /// Like the public Execute methods, these return a TaskExecutionResult, so they can also
        /// end suspended.
        /// </summary>
        TaskExecutionResult ExecuteSystemWork(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, TaskExecutionSettings settings);
        TaskExecutionResult ExecuteLoadBalancingWork(ISession session, IEnumerable<IWorkItem> workItems, IQueue queue, TaskExecutionSettings settings);
    }
}

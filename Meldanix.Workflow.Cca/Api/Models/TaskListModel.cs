/*
 * API view of a task list, filled by Create from a TaskList.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class TaskListModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string HelpText { get; set; }
        public BreakOn BreakOn { get; set; }
        public long? InSystemTaskId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        /// <summary>
        /// Copies eight fields one to one. InSystemTaskId keeps a null from the source, and BreakOn
        /// carries over unchanged as Never, Success or Failure.
        /// </summary>
        internal static TaskListModel Create(TaskList taskList)
        {
            return new TaskListModel()
            {
                Id = taskList.Id,
                Name = taskList.Name,
                HelpText = taskList.HelpText,
                BreakOn = taskList.BreakOn,
                InSystemTaskId = taskList.InSystemTaskId,
                IsEnabled = taskList.IsEnabled,
                IsDebugBreakpointEnabled = taskList.IsDebugBreakpointEnabled,
                IsLogExecutionEnabled = taskList.IsLogExecutionEnabled,
            };
        }
    }
}

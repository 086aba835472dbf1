/*
 * API-facing copy of an Action, built only through the internal Create factory so outside callers
 * get plain settable properties.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class ActionModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public long? InSystemTaskId { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        /// <summary>
        /// Copies the six fields one to one; InSystemTaskId keeps a null from the source.
        /// </summary>
        internal static ActionModel Create(Action action)
        {
            return new ActionModel()
            {
                Id = action.Id,
                Name = action.Name,
                InSystemTaskId = action.InSystemTaskId,
                IsEnabled = action.IsEnabled,
                IsDebugBreakpointEnabled = action.IsDebugBreakpointEnabled,
                IsLogExecutionEnabled = action.IsLogExecutionEnabled,
            };
        }
    }
}

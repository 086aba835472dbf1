/*
 * API view of a system task, produced by Create from a SystemTask. Unlike CreateSystemTaskModel it
 * exposes Id, but not IsUnity, EntityItemTypeId or Routes.
 */
namespace Meldanix.Workflow.Cca.Api.Models
{
    public class SystemTaskModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string HelpText { get; set; }
        public string Shortcut { get; set; }
        public BreakOn BreakOn { get; set; }
        public bool IsEnabled { get; set; }
        public bool IsDebugBreakpointEnabled { get; set; }
        public bool IsLogExecutionEnabled { get; set; }

        /// <summary>
        /// Copies nine fields straight across and applies no defaults, so a null HelpText,
        /// DisplayName or Shortcut on the source stays null here.
        /// </summary>
        internal static SystemTaskModel Create(SystemTask systemTask)
        {
            return new SystemTaskModel()
            {
                Id = systemTask.Id,
                Name = systemTask.Name,
                DisplayName = systemTask.DisplayName,
                HelpText = systemTask.HelpText,
                Shortcut = systemTask.Shortcut,
                BreakOn = systemTask.BreakOn,
                IsEnabled = systemTask.IsEnabled,
                IsDebugBreakpointEnabled = systemTask.IsDebugBreakpointEnabled,
                IsLogExecutionEnabled = systemTask.IsLogExecutionEnabled,
            };
        }
    }
}

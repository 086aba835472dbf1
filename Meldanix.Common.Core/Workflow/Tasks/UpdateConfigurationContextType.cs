namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// What the configuration context is updated for.
    /// </summary>
    public enum UpdateConfigurationContextType
    {
        /// <summary>The task itself.</summary>
        Task,
        /// <summary>A launch of the task.</summary>
        TaskLaunch,
        /// <summary>An update of the references to a task type.</summary>
        TaskTypeReferenceUpdate,
    }
}

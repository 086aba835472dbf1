using System.Linq;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// What a task type shows about its related items' configuration: the mode and the work item
    /// content types the related items may have.
    /// </summary>
    public sealed class TaskTypeRelatedConfigurationInfo
    {
        /// <summary>No related item configuration.</summary>
        public static readonly TaskTypeRelatedConfigurationInfo None =
            new TaskTypeRelatedConfigurationInfo(TaskTypeRelatedConfigurationInfoMode.None, new SupportedWorkItemType[0]);

        private readonly TaskTypeRelatedConfigurationInfoMode _mode;
        private readonly SupportedWorkItemType[] _supportedRelatedContentTypes;

        private TaskTypeRelatedConfigurationInfo(TaskTypeRelatedConfigurationInfoMode mode, SupportedWorkItemType[] supportedRelatedContentTypes)
        {
            _mode = mode;
            _supportedRelatedContentTypes = supportedRelatedContentTypes;
        }

        /// <summary>Gets the mode.</summary>
        public TaskTypeRelatedConfigurationInfoMode Mode => _mode;

        /// <summary>Gets the content types the related items may have (a copy each read).</summary>
        public SupportedWorkItemType[] SupportedRelatedContentTypes => (SupportedWorkItemType[])_supportedRelatedContentTypes.Clone();

        /// <summary>Creates the information for the mode and content types.</summary>
        public static TaskTypeRelatedConfigurationInfo Create(TaskTypeRelatedConfigurationInfoMode mode, params SupportedWorkItemType[] supportedRelatedContentTypes)
        {
            return new TaskTypeRelatedConfigurationInfo(mode, (supportedRelatedContentTypes ?? new SupportedWorkItemType[0]).Where(o => o != null).ToArray());
        }
    }
}

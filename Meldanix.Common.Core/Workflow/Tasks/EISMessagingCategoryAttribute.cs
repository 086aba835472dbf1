using Meldanix.Common.Core.Workflow.Tasks.Attributes;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Puts a task type in the <see cref="EISMessagingTaskTypeCategory"/>.
    /// </summary>
    public class EISMessagingCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        public EISMessagingCategoryAttribute() : base(EISMessagingTaskTypeCategory.Instance)
        {
        }
    }
}

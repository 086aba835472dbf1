/*
 * Attribute that tags a task type with the shared test category by passing its single static
 * instance to the base attribute.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Test
{
    public class TaskTypeTestCategoryAttribute : TaskTypeCategoryAttributeBase
    {
        public TaskTypeTestCategoryAttribute() : base(TestTaskTypeCategory.Instance)
        {
        }
    }
}

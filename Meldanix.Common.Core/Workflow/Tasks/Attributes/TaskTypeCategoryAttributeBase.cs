using System;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks.Attributes
{
    /// <summary>
    /// Puts the task type service it is applied to in a task type category.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public abstract class TaskTypeCategoryAttributeBase : Attribute
    {
        private readonly ITaskTypeCategory _category;

        protected TaskTypeCategoryAttributeBase(ITaskTypeCategory category)
        {
            _category = category;
        }

        /// <summary>Gets the category.</summary>
        public ITaskTypeCategory Category => _category;
    }
}

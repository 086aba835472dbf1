namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// Collects the task type categories that task type modules add.
    /// </summary>
    public interface ITaskTypeCategoryProviderService
    {
        /// <summary>Adds a category.</summary>
        void AddCategory(ITaskTypeCategory category);
    }
}

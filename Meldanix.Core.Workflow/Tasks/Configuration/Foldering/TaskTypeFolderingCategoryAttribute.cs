using Meldanix.Common.Core.Workflow.Tasks.Attributes;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering
{
  /// <summary>
  /// An indicator that tells the configuration studio what ITaskTypeCategory to categorize this task type
  /// as.
  /// This one files this task type into the foldering category.
  /// </summary>
  /// <example>
  /// <code>
  /// [TaskTypeFolderingCategoryAttribute]
  /// internal class Service
  ///   : ServiceBase
  /// {
  ///   // ...
  /// }
  /// </code>
  ///</example>
  public class TaskTypeFolderingCategoryAttribute
    : TaskTypeCategoryAttributeBase
  {
    /// <summary>
    /// Initializes a TaskTypeFolderingCategoryAttribute instance.
    /// </summary>
    public TaskTypeFolderingCategoryAttribute()
      : base(FolderingTaskTypeCategory.Instance)
    {
    }
  }
}

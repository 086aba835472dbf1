using System;
using System.Text;
using Meldanix.Common.Core.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering
{
  /// <summary>
  /// The ITaskTypeCategory instance which represents the Foldering
  /// task type category.
  /// </summary>
  public class FolderingTaskTypeCategory: ITaskTypeCategory
  {

    /// <summary>
    /// Singleton instance of Foldering Task Type Category.
    /// </summary>
    public static FolderingTaskTypeCategory Instance => _instance;
    /// <summary>
    /// This is created once, when the type is first used, and shared by every attribute that refers
    /// to it.
    /// </summary>
    private static readonly FolderingTaskTypeCategory _instance = new FolderingTaskTypeCategory();

    /// <summary>
    /// Constant guid representing the category.
    /// </summary>
    private static readonly Guid _id = new Guid("95444555-11D9-4334-93FA-EE6C7E2BDD28");

    /// <inheritdoc/>
    public Guid ID => _id;

    /// <inheritdoc/>
    public string Name => Strings.GetString("STR_RC_FOLDERING");

    /// <inheritdoc/>
    public string Description => Strings.GetString("STR_RC_FOLDERING_TASK_TYPE_CAT_DESC");

    /// <inheritdoc/>
    public bool CanBeHidden => true;
  }
}

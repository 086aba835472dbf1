using Meldanix.Types;
using Meldanix.Common.Core.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foldering.Actions.TransitionToFinalDisposition
{
  /// <summary>
  /// Represents the task type service for the Transition to Final Disposition action.
  /// </summary>
  [SupportsWorkItemContentType (WorkItemType.Folder)]
  [TaskTypeFolderingCategory]
  internal class Service
    : ServiceBase
  {
    /// <summary>
    /// Initializes a TaskTypeService instance.
    /// </summary>
    /// <param name="module">
    /// The instance of the configuration module.
    /// </param>
    public Service (ConfigurationModule module)
      : base(module, ActionTypeID, ActionName, TaskType.Action)
    {
    }

    /// <inheritdoc/>
    public override long HelpTopicID => 10026L;

    /// <inheritdoc />
    protected override ITaskTypeConfigurationService2 GetConfigurationService ()
    {
      // Only a configuration service is supplied; this action adds no validation, report or
      // license service.
      return new ConfigurationService (Module, this);
    }

    /// <summary>
    /// The unique ID of the 'Transition to Final Disposition' task type.
    /// </summary>
    public const string ActionTypeID = "45CF63A2-AB10-49A8-A285-97FFBA8487DE";

    /// <summary>
    /// The name of the task type.
    /// </summary>
    public static string ActionName =
      Strings.GetString
        ("STR_RC_WFACTION_FOLDERING_TRANSITION_TO_FINAL_DISPOSITION");
  }
}

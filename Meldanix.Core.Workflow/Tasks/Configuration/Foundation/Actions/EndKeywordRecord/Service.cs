/*
 * Registers the EndKeywordRecord workflow action: its attributes place it in the keyword category
 * for workflow documents and queues with system ownership, its constructor passes the action type
 * ID and localized display name to ServiceBase, and its overrides hand out the configuration,
 * validation, dependency and report services that work on the action's configuration.
 */
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EndKeywordRecord
{
  [TaskTypeKeywordCategory]
  [SupportsWorkItemContentType( WorkItemType.WorkflowDocument )]
  [SupportsWorkItemContentType( WorkItemType.Queue )]
  [Meldanix.Workflow.Tasks.TaskTypeOwner( Meldanix.Workflow.Tasks.TaskTypeOwner.System )]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Computed once when the type is initialized from the ActionType enum, so the ID passed to the
    /// base constructor matches the one WorkflowUtils assigns.
    /// </summary>
    public static readonly System.Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.EndKeywordRecord );

    public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_KEY_END_KEYWORD_RECORD" ), TaskType.Action )
    {
    }

    public override long HelpTopicID
    {
      get { return 1056; }
    }

    /// <summary>
    /// Each factory call builds a new instance; the configuration and report services also receive
    /// this Service as their task type service.
    /// </summary>
    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService( Module, this );

    protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );

    protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService( Module );

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );
  }
}

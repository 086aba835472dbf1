/*
 * Registers the ExecuteProgram workflow action in the system category for every work item content
 * type, passing its action type ID and localized name to ServiceBase, and overrides the factories
 * for its validation, configuration and configuration report services, each returning a new
 * instance bound to the module.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Workflow.Tasks.Actions.ExecuteProgram;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExecuteProgram
{
  [TaskTypeSystemCategory]
  [SupportsWorkItemContentType( WorkItemType.All )]
  [Meldanix.Workflow.Tasks.TaskTypeOwner( Meldanix.Workflow.Tasks.TaskTypeOwner.System )]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Derived from the ActionType enum once at type initialization and passed unchanged to the
    /// base constructor.
    /// </summary>
    public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.ExecuteProgram );

    public Service( ConfigurationModule module ) : base( module, ActionTypeID, Strings.GetString( "STR_RC_WFACTION_SYS_EXECUTE_PROGRAM" ), TaskType.Action )
    {
    }

    public override long HelpTopicID => 1051;

    protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );

    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService( Module, this );

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );
  }
}

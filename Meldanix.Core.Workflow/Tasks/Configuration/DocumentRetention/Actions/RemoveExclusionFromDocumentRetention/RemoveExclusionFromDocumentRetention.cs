/*
 * Registers the remove-exclusion-from-retention workflow action for documents. Configuration adds
 * no settings to GenericTaskConfigurationBase. Service builds the action's identity from a derived
 * action type ID, a localized name and a help topic. On request it creates the configuration and
 * license services, passing its own Module to both and, for configuration, itself.
 */
using System;
using Meldanix.Common.Core;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.RemoveExclusionFromDocumentRetention
{
  /// <summary>
  /// Holds no settings of its own, and the ConfigurationService typed on it offers no pages either.
  /// </summary>
  public class Configuration : GenericTaskConfigurationBase
  {
    public Configuration() { }
  }

  #region Service

  /// <summary>
  /// Service used to retrieve context and controls needed for editing any of a the Remove Exclusion From Document
  /// Retention action's information and configuration
  /// </summary>
  [SupportsWorkItemContentType( WorkItemType.Document )]
  [TaskTypeDocumentCategory]
  [TaskTypeOwner( Meldanix.Workflow.Tasks.TaskTypeOwner.RecordsManagement )]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Computed once from the ActionType value when the class is initialized, before the
    /// constructor hands it to the base.
    /// </summary>
    public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.RemoveExclusionFromDocumentRetention );

    public Service( ConfigurationModule module )
      : base( module, ActionTypeID, Localization.Strings.GetString( "STR_RC_WFACTION_SYS_REMOVE_EXCLUSION_FROM_DOCUMENT_RETENTION" ), TaskType.Action )
    { }
    
    /// <inheritdoc/>
    public override long HelpTopicID => 1075;


    #region TaskTypeServiceBase
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      // Passing this lets the configuration service refer back to the task type it belongs to.
      return new ConfigurationService( Module, this );
    }

    protected override ITaskTypeLicenseService GetLicenseService()
    {
      return new LicenseService( Module );
    }
    #endregion TaskTypeServiceBase
   
  }

  #endregion Service
}

/*
 * Registers the export-to-network-location action in the document category for workflow documents,
 * passing a fixed GUID string and a localized name to ServiceBase and exposing factories for its
 * configuration, validation, report, dependency and import/export services.
 */
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ExportToNetworkLocation;
using System;
using System.Text;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ExportToNetworkLocation
{
  [TaskTypeDocumentCategory]
  [SupportsWorkItemContentType( WorkItemType.WorkflowDocument )]
  [Meldanix.Workflow.Tasks.TaskTypeOwner( Meldanix.Workflow.Tasks.TaskTypeOwner.System )]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Looked up once at type initialization and reused as the display name for every Service
    /// instance.
    /// </summary>
    public static string ActionName = Localization.Strings.GetString( "STR_WFACTION_EXPORT_TO_NETWORK_LOCATION" );
    public const string ActionTypeID = "07FC408C-B07C-4A8A-80ED-52B9CF7BA0A4";

    public Service( ConfigurationModule module ) : base( module, ActionTypeID, ActionName, TaskType.Action )
    {
    }

    public override long HelpTopicID
    {
      get { return 1113; }
    }

    /// <summary>
    /// Builds a new info object on each read, in AssignedTo mode, from the content types the
    /// service reports as supported.
    /// </summary>
    public override TaskTypeRelatedConfigurationInfo RelatedConfigurationInfo
    {
      get
      {
        return TaskTypeRelatedConfigurationInfo.Create( TaskTypeRelatedConfigurationInfoMode.AssignedTo, SupportedWorkItemContentTypes );
      }
    }

    protected override ITaskTypeConfigurationService2 GetConfigurationService() => new ConfigurationService( Module, this );

    protected override ITaskTypeValidationService GetValidationService() => new ValidationService( Module );

    protected override ITaskTypeConfigurationReportService GetConfigurationReportService() => new ConfigurationReportService( Module, this );

    protected override ITaskTypeDependencyService GetDependencyService() => new DependencyService( Module );

    /// <summary>
    /// The import/export service remaps the keyword type IDs in the index field mapping during
    /// configuration export and import.
    /// </summary>
    protected override ITaskTypeImportExportService GetImportExportService() => new ImportExportService( Module );
  }
}

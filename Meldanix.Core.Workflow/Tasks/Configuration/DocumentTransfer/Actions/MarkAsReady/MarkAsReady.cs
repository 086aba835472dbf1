/*
 * Registers the mark-as-ready document transfer action. Configuration and ConfigurationService add
 * nothing to their bases, so the action keeps base behaviour for settings and pages. Service
 * identifies the action by a fixed ID string and a localized name, and supplies a help topic. It
 * also creates the configuration service and the DocumentTransfer LicenseService, which checks the
 * AuthentiSignPackage product.
 */
using System;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentTransfer.Actions.MarkAsReady
{
  public class Configuration : GenericTaskConfigurationBase 
  {
    public Configuration() { }
  }

  #region Configuration Service

  internal class ConfigurationService : ConfigurationServiceBase<Configuration>
  {
    public ConfigurationService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    { }
  }

  #endregion Configuration Service

  #region Service

  /// <summary>
  /// Service used to retrieve context and controls needed for editing any of a the Mark As Ready action's
  /// information and configuration
  /// </summary>
  [SupportsWorkItemContentType( WorkItemType.Document )]
  [TaskTypeDocumentCategory]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// A fixed string, unlike the action types whose ID is derived through WorkflowUtils.
    /// </summary>
    public const string ActionTypeID = "C5C9AC2A-75AD-43DC-B18F-43DECC55D9C8";

    public Service( ConfigurationModule module )
      : base( module, ActionTypeID, ActionName, TaskType.Action )
    {}

    #region TaskTypeServiceBase
    protected override ITaskTypeLicenseService GetLicenseService()
    {
      return new LicenseService( Module );
    }

    /// <inheritdoc/>
    public override long HelpTopicID
    {
      get { return 10042; }
    }

    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      return new ConfigurationService( Module, this );
    }
    #endregion TaskTypeServiceBase

   
    /// <summary>
    /// Static initializers run before any instance is built, so the name is ready when the
    /// constructor passes it to the base. It is looked up once rather than per instance.
    /// </summary>
    public static String ActionName = Localization.Strings.GetString( "STR_RC_MARK_AS_READY_DOC_XFER" );
  }

  #endregion Service
}

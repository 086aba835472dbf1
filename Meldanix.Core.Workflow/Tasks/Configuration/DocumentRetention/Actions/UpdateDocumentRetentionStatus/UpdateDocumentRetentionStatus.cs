/*
 * Defines the update-document-retention-status action and how its settings map to stored form.
 * ReadOverride turns the legacy storage into the keys "UpdateType", "TimeUnit", "TimeValue" and
 * two optional keys. That storage is the action row's KEYWORDNUM and FLAGS columns plus the named
 * values "Units", "Value", "KeywordTypeID" and "TimeValuePropName". WriteOverride turns the keys
 * back into that storage. Service registers the action with a derived type ID, a localized name
 * and a help topic, and creates its configuration, validation, license, report and dependency
 * services.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Services;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Guard = Meldanix.Workflow.Shared.Guard;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus
{
  public class Configuration : GenericTaskConfigurationBase
  {
    public Configuration() { }

    #region Configuration Read/Write

    protected override void ReadOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader )
    {
      Guard.VerifyArgumentNotNull( reader, "reader" );

      // Column access needs the internal reader; the plain reader is still used for the named
      // values below.
      var internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>( reader );

      var flags = internalReader.ReadColumn( action.Columns.FLAGS );
      var keywordNumColumn = internalReader.ReadColumn( action.Columns.KEYWORDNUM );

      // convert to new value
      var updateType = DocumentRetentionUpdateType.SetDocumentRetentionStatusThresholdDate;
      switch( keywordNumColumn )
      {
        case 0:
          updateType = DocumentRetentionUpdateType.MarkDocumentForPurge;
          break;
        // Value 1 is split by one bit. With IncrementRetentionTimeframe set in FLAGS it reads as
        // the plain increment, and with it clear as the variant that checks exclusion from purge;
        // WriteOverride sets or clears the same bit.
        case 1:
          if( FlagUtility.IsFlagSet( flags,
            Meldanix.Workflow.DatabaseFlags.ActionFlags.IncrementRetentionTimeframe ) )
          {
            updateType = DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDate;
          }
          else
          {
            updateType = DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDateCheckExcludeFromPurge;
          }
          break;
        case 2:
          updateType = DocumentRetentionUpdateType.IncrementRetentionPeriodByValue;
          break;
        case 5:
          updateType = DocumentRetentionUpdateType.IncrementRetentionPeriodByKeywordType;
          IItemID keywordTypeId;
          // A missing or IsNone ID leaves "KeywordTypeID" unset, so validation reports the keyword
          // type as not configured.
          if( reader.TryGetValue( "KeywordTypeID", out keywordTypeId ) && !keywordTypeId.IsNone )
          {
            TaskConfiguration.Set( "KeywordTypeID", keywordTypeId );
          }
          break;
        case 6:
          updateType = DocumentRetentionUpdateType.IncrementRetentionPeriodByProperty;
          // A missing name is stored as an empty string, which validation and the dependency
          // service both treat as not configured.
          var datePropertyName = reader.Get( "TimeValuePropName", string.Empty );
          TaskConfiguration.Set( "TimeValuePropName", datePropertyName );
          break;
      }

      TaskConfiguration.Set( "UpdateType", (long) updateType );

      // Units and Value are copied for every update type and default to 0 when absent.
      long timeUnit = reader.Get( "Units", 0L );
      TaskConfiguration.Set( "TimeUnit", timeUnit );

      long timeValue = reader.Get( "Value", 0L );
      TaskConfiguration.Set( "TimeValue", timeValue );
    }

    protected override void WriteOverride( ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer )
    {
      Guard.VerifyArgumentNotNull( writer, "writer" );

      var internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>( writer );

      // Starts at 0 and is changed only by the increment cases, so the FLAGS value written at the
      // end holds at most the IncrementRetentionTimeframe bit.
      long flagValue = 0;

      IItemID keywordTypeId;

      // convert to legacy values
      long updateType = 0;
      TaskConfiguration.TryGetValue( "UpdateType", out updateType );

      // Types with no case here, such as SetDocumentRetentionStatusThresholdDate, write no
      // KEYWORDNUM value.
      switch( (DocumentRetentionUpdateType) updateType )
      {
        case DocumentRetentionUpdateType.MarkDocumentForPurge:
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, 0 );
          break;
        case DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDate:
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, 1 );
          flagValue = FlagUtility.SetFlag( flagValue,
            Meldanix.Workflow.DatabaseFlags.ActionFlags.IncrementRetentionTimeframe,
            true );
          break;
        case DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDateCheckExcludeFromPurge:
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, 1 );
          // Clearing the bit on a value that starts at 0 leaves FLAGS at 0. For example, this type
          // is written back as KEYWORDNUM 1 and FLAGS 0, which ReadOverride maps back to this same
          // type.
          flagValue = FlagUtility.SetFlag( flagValue,
            Meldanix.Workflow.DatabaseFlags.ActionFlags.IncrementRetentionTimeframe,
            false );
          break;
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByValue:
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, 2 );
          break;
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByKeywordType:
          // Writes the UpdateType number itself rather than a literal; ReadOverride maps
          // KEYWORDNUM 5 to this type.
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, updateType );
          // The keyword type is written as its ID type and ID pair, and only when the key exists.
          if( TaskConfiguration.TryGetValue( "KeywordTypeID", out keywordTypeId ) )
          {
            writer.Set( "KeywordTypeID", keywordTypeId.IDType, keywordTypeId.ID );
          }
          break;
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByProperty:
          // As above, the UpdateType number is written; ReadOverride maps KEYWORDNUM 6 to this
          // type.
          internalWriter.WriteColumn( action.Columns.KEYWORDNUM, updateType );
          var datePropertyName = String.Empty;
          if( TaskConfiguration.TryGetValue( "TimeValuePropName", out datePropertyName ) )
          {
            writer.Set( "TimeValuePropName", datePropertyName );
          }
          break;
      }

      long timeUnit = 0;

      // A missing TimeUnit or TimeValue is written as 0.
      TaskConfiguration.TryGetValue( "TimeUnit", out timeUnit );

      writer.Set( "Units", timeUnit );

      long timeValue = 0;
      TaskConfiguration.TryGetValue( "TimeValue", out timeValue );
      writer.Set( "Value", timeValue );
      // Written last, once the switch has decided the bit.
      internalWriter.WriteColumn( action.Columns.FLAGS, flagValue );
    }

    #endregion Configuration Read/Write
  }

  #region Configuration Service

  /// <summary>
  /// Service used to retrieve context and controls needed for editing any of a the Update Document Retention Status action's
  /// information and configuration
  /// </summary>
  [SupportsWorkItemContentType( WorkItemType.Document )]
  [TaskTypeDocumentCategory]
  [TaskTypeOwner( Meldanix.Workflow.Tasks.TaskTypeOwner.RecordsManagement )]
  internal class Service : ServiceBase
  {
    /// <summary>
    /// Computed once at class initialization from ActionType and passed to the base constructor.
    /// </summary>
    public static readonly Guid ActionTypeID = WorkflowUtils.GetActionTypeID( ActionType.UpdateDocumentRetentionStatus );

    /// <summary>
    /// Construction
    /// </summary>
    public Service( ConfigurationModule module )
      : base( module, ActionTypeID, Localization.Strings.GetString( "STR_RC_WFACTION_SYS_UPDATE_DOCUMENT_RETENTION_STATUS" ), TaskType.Action )
    { }
    
    /// <inheritdoc/>
    public override long HelpTopicID => 1108;


    #region TaskTypeServiceBase

    /// <summary>
    /// Each factory passes Module; the configuration and report services also receive this, so they
    /// can refer back to the task type.
    /// </summary>
    protected override ITaskTypeConfigurationService2 GetConfigurationService()
    {
      return new ConfigurationService( Module, this );
    }

    protected override ITaskTypeValidationService GetValidationService()
    {
      return new ValidationService( Module );
    }

    protected override ITaskTypeLicenseService GetLicenseService()
    {
      return new LicenseService( Module );
    }

    /// <inheritdoc/>
    protected override ITaskTypeConfigurationReportService GetConfigurationReportService()
    {
      return new ConfigurationReportService( Module, this );
    }

    protected override ITaskTypeDependencyService GetDependencyService()
    {
      return new DependencyService( Module );
    }

    #endregion TaskTypeServiceBase
  }

  #endregion Configuration Service
}

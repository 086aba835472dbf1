/*
 * Turns the stored configuration of the document retention status action into name and value lines
 * for a configuration report. GetSettingItemsAsync reads "UpdateType" and adds one update-type
 * line per known type. For the three increment-period types it then adds a line specific to that
 * type, followed by a time unit line. Values are read from the configuration by key, and only the
 * keyword type is resolved through the repository. Lines are returned in the order they were
 * added.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Core.Workflow.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.DocumentRetention.Actions.UpdateDocumentRetentionStatus
{
  #region Configuration Report

  /// <summary>
  /// Builds the report lines for the retention action: one update-type line, plus detail lines for
  /// the three increment-period types.
  /// </summary>
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    { }

    /// <summary>
    /// Lines come out in a fixed order: the update-type label, then the value, keyword or property
    /// line, then the unit line. For example, IncrementRetentionPeriodByValue with TimeValue 30 and
    /// a TimeUnit of days gives three lines: the shared label, "30", and the days label.
    /// </summary>
    public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
    {
      var settings = new List<ConfigReportSetting>();

      long updateType = 0;
      args.Configuration.TryGetValue( "UpdateType", out updateType );

      // Unknown or missing update types give an empty report.
      switch( (DocumentRetentionUpdateType) updateType )
      {
        case DocumentRetentionUpdateType.MarkDocumentForPurge:
          settings.Add( new ConfigReportSettingNameValuePair(
            Localization.Strings.GetString( "STR_UPDATE_TYPE" ),
            Localization.Strings.GetString( "STR_RC_WF_MARK_PURGE" ) ) );
          break;
        case DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDate:
          settings.Add( new ConfigReportSettingNameValuePair(
            Localization.Strings.GetString( "STR_UPDATE_TYPE" ),
            Localization.Strings.GetString( "STR_RC_WF_NO_PURGE_NO_INCREMENT" ) ) );
          break;
        case DocumentRetentionUpdateType.IncrementDocumentRetentionStatusThresholdDateCheckExcludeFromPurge:
          settings.Add( new ConfigReportSettingNameValuePair(
            Localization.Strings.GetString( "STR_UPDATE_TYPE" ),
            Localization.Strings.GetString( "STR_WF_INCREMENT_BY_DOCTYPE" ) ) );
          break;
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByValue:
        // These three types share one label; the inner switch below adds the line that is specific
        // to each.
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByKeywordType:
        case DocumentRetentionUpdateType.IncrementRetentionPeriodByProperty:
          settings.Add( new ConfigReportSettingNameValuePair(
            Localization.Strings.GetString( "STR_UPDATE_TYPE" ),
            Localization.Strings.GetString( "STR_INCREMENT_RETENTION_PERIOD_BY_VALUE" ) ) );

          // The same value is switched on again. Only the three outer increment-period cases reach
          // this point, so each of them is matched and no default branch is needed.
          switch( (DocumentRetentionUpdateType) updateType )
          {
            case DocumentRetentionUpdateType.IncrementRetentionPeriodByValue:
              long timeValue;
              // The value line is added only when "TimeValue" is stored. A stored 0 still appears,
              // as "0".
              if( args.Configuration.TryGetValue( "TimeValue", out timeValue ) )
              {
                settings.Add( new ConfigReportSettingNameValuePair(
                  Localization.Strings.GetString( "STR_SPECIFIED_VALUE" ), timeValue.ToString() ) );
              }
              break;
            case DocumentRetentionUpdateType.IncrementRetentionPeriodByKeywordType:
              // The keyword line is skipped when the referenced keyword type cannot be resolved.
              KeywordType keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>( args, "KeywordTypeID" );
              if (keywordType != null)
              {
                settings.Add( new ConfigReportSettingNameValuePair(
                  Localization.Strings.GetString( "STR_RC_KEYWORD_VALUE" ), await keywordType.GetDisplayNameAsync() ) );
              }
              break;
            case DocumentRetentionUpdateType.IncrementRetentionPeriodByProperty:
              string propName;
              // The property name is shown as stored, without localization. There is no blank
              // check here, so a stored empty string still adds a line with an empty value.
              if( args.Configuration.TryGetValue( "TimeValuePropName", out propName ) )
              {
                settings.Add( new ConfigReportSettingNameValuePair(
                  Localization.Strings.GetString( "STR_RC_PROPERTY_VALUE" ), propName ) );
              }
              break;
          }

          // The unit line appears only for the increment-period types. A unit that is not days,
          // months or years adds no line.
          long timeUnit = 0;
          // As with "UpdateType", the TryGetValue result is ignored, and the cast value alone
          // chooses the unit label.
          args.Configuration.TryGetValue( "TimeUnit", out timeUnit );

          switch( (DocumentRetentionTimeUnit) timeUnit )
          {
            case DocumentRetentionTimeUnit.DAYS:
              settings.Add( new ConfigReportSettingNameValuePair(
                Localization.Strings.GetString( "STR_RETENTION_PERIOD_UNIT" ),
                Localization.Strings.GetString( "STR_RC_WF_DAYS" ) ) );
              break;
            case DocumentRetentionTimeUnit.MONTHS:
              settings.Add( new ConfigReportSettingNameValuePair(
                Localization.Strings.GetString( "STR_RETENTION_PERIOD_UNIT" ),
                Localization.Strings.GetString( "STR_RC_WF_MONTHS" ) ) );
              break;
            case DocumentRetentionTimeUnit.YEARS:
              settings.Add( new ConfigReportSettingNameValuePair(
                Localization.Strings.GetString( "STR_RETENTION_PERIOD_UNIT" ),
                Localization.Strings.GetString( "STR_RC_WF_YEARS" ) ) );
              break;
          }
          break;
        default:
          break;
      }

      // Unknown update types return this list empty rather than null, so callers can enumerate it
      // without a null check.
      return settings;
    }
  }
  #endregion Configuration Report
}

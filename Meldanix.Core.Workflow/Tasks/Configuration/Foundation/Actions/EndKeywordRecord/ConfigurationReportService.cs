/*
 * Builds the report for the end-keyword-record step as one name/value pair labelled with the
 * keyword record string. The IsKwtRecordFromProp flag picks the value. In property mode it is the
 * property name inside a from-property message. Otherwise it is the display name of the record
 * type found through the configured ID.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository.Exceptions;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.EndKeywordRecord;
using Meldanix.Localization;
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.EndKeywordRecord
{
  internal class ConfigurationReportService : ConfigurationReportServiceBase
  {
    public ConfigurationReportService( ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService )
      : base( module, taskTypeService )
    {
    }

    /// <summary>
    /// Reports the keyword record source: either the property it comes from, or the name of the
    /// configured record type.
    /// </summary>
    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
    {
      List<ConfigReportSetting> result = new List<ConfigReportSetting>();

      // When this flag is not read as true, the configured record type branch is taken.
      args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.IsKwtRecordFromProp, out bool isFromProperty );

      if ( isFromProperty )
      {
        // Export from document property
        args.Configuration.TryGetValue( TaskConfiguration.TaskConfigurationConstants.KwtRecordPropertyName, out string strPropertyName );
        // The property name is passed as a format argument and is not checked for blank here.
        result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_KEYWORDRECORD" ), Strings.GetString( "STR_FROM_PROPERTY_PARAM", strPropertyName ) ) );
      }
      else
      {
        // Export the user configured keyword record type
        Meldanix.Configuration.Repository.Items.RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync( args, TaskConfiguration.TaskConfigurationConstants.KeywordRecordTypeID );
        // When no repository item is found, the row is still added with an empty value, so both
        // branches give the report exactly one row.
        result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_KEYWORDRECORD" ), item != null ? await item.GetDisplayNameAsync() : string.Empty ) );
      }

      return result;
    }
  }
}

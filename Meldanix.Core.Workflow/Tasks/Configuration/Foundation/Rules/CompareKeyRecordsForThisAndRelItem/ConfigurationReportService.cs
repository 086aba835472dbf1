/*
 * Builds report rows for the rule that compares keyword records on an item and its related item:
 * the comparison mode, the source and destination keyword record types, and the keyword mappings.
 * The studio configuration is first converted into a TaskConfiguration to reach its
 * KeywordMappings; the other values are read from the raw configuration. Record type names are
 * resolved through the repository. A missing key or an unresolved item yields an empty string
 * rather than skipping the row.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CompareKeyRecordsForThisAndRelItem;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CompareKeyRecordsForThisAndRelItem
{
	/// <summary>
	/// Handles the screening of configuration information for reporting purposes.
	///</summary>
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService )
		{
		}

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration( TaskConfigurationSerializationContext.Instance, args.Configuration );

			var result = new List<ConfigReportSetting>();
			// The cast assumes args.Repository is the concrete Repository class; any other
			// implementation makes it throw InvalidCastException.
			var repository = ( Meldanix.Configuration.Repository.Repository )args.Repository;

			// An absent ComparisonMode falls back to IdenticalOnBothItems, the same value
			// ConfigurationService sets by default.
			var comparisonMode = KeyRecordComparisonMode.IdenticalOnBothItems;
			if( args.Configuration.TryGetValue( "ComparisonMode", out long comparisonModeValue ) )
			{
				comparisonMode = ( KeyRecordComparisonMode )comparisonModeValue;
			}
			// Only two labels exist: IdenticalOnBothItems shows the first, and every other stored
			// value shows the second.
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_COMPARISON_MODE" ), comparisonMode == KeyRecordComparisonMode.IdenticalOnBothItems
				? Strings.GetString( "STR_OS_IDENTICAL_ON_THIS_AND_REL" ) : Strings.GetString( "STR_OS_KEYRECORDS_ON_THIS_EXIST_ON_REL" ) ) );

			KeywordRecordType kwTypeRecord = null;
			if( args.Configuration.TryGetValue( "SourceKeyRecordID", out ItemID sourceKwtrID ) )
			{
				kwTypeRecord = await repository.TryGetRepositoryItemAsync<KeywordRecordType>( sourceKwtrID );
			}
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_KEYWORDRECORD" ), kwTypeRecord == null ? "" : await kwTypeRecord.GetDisplayNameAsync() ) );

			KeywordRecordType destinationKwtr = null;
			if( args.Configuration.TryGetValue( "DestinationKeyRecordID", out ItemID destinationkwTypeID ) )
			{
				destinationKwtr = await repository.TryGetRepositoryItemAsync<KeywordRecordType>( destinationkwTypeID );
			}
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_OS_KEYRECORD_ON_REL" ), destinationKwtr == null ? "" : await destinationKwtr.GetDisplayNameAsync() ) );

			// The mapping row is built from the converted configuration, not directly from
			// args.Configuration.
			result.Add( TasksUtils.GetKeywordMappingSettingItem( repository, config.KeywordMappings ) );

			return result;
		}
	}
}

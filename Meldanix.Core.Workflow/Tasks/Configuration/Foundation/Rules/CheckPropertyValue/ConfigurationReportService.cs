/*
 * Builds report rows for the property-value check: the property name, the operator, a
 * case-insensitivity checkbox, and optionally a keyword type and a list of constant values. The
 * first three rows are always added. The last two appear only when their keys are present, and the
 * keyword type row also needs an ID other than None. The keyword type row is built asynchronously
 * through the repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Rules.CheckPropertyValue;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPropertyValue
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
			var result = new List<ConfigReportSetting>();
			// The return value is ignored; the name row is added whether or not the key exists.
			args.Configuration.TryGetValue( "PropertyName", out string propertyName );
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_PROPERTY_NAME" ), propertyName ) );
			result.Add( GetConfigReportSettingForOperator( args.Configuration, "Operator" ) );
			args.Configuration.TryGetValue( "IgnoreCase", out bool ignoreCaseValue );
			result.Add( new ConfigReportSettingCheckBox( Strings.GetString( "STR_RC_WF_CASE_INSENSITIVE" ), ignoreCaseValue ) );
			// An ID equal to ItemID.None is treated like a missing key and produces no row.
			if( args.Configuration.TryGetValue( "KeywordTypeId", out ItemID itemID ) && itemID != ItemID.None )
			{
				result.Add( await ConfigReportSettingNameValuePair.CreateAsync( Strings.GetString( "STR_RC_KEYWORDTYPE" ), args.Repository, itemID ) );
			}
			if( args.Configuration.TryGetValue( "ConstValues", out string[] constValues ) )
			{
				result.Add( new ConfigReportSettingList( Strings.GetString( "STR_RC_WF_CONST_VALUE" ), constValues ) );
			}
			return result;
		}
	}
}

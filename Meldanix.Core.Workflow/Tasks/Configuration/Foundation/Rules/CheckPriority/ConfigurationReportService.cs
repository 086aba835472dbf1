/*
 * Builds the rows a configuration report shows for the priority-check rule: the configured
 * priority number, the comparison operator, and the life cycle the item is checked in. Each row
 * pairs a localized label with a display value read from the task configuration. The life-cycle
 * value may need an asynchronous repository lookup before it can be shown.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckPriority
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
			// The return value is ignored, so the priority row is added whether or not the key
			// exists.
			args.Configuration.TryGetValue( "Priority", out long checkedValue );
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_PRIORITY_VALUE" ), checkedValue.ToString() ) );
			result.Add( GetConfigReportSettingForOperator( args.Configuration, "Operator" ) );
			// Stays empty when the key is missing or the referenced item cannot be loaded, so the
			// life-cycle row is still added, with a blank value.
			string lifeCycleName = string.Empty;
			if( args.Configuration.TryGetValue( "CheckedLifeCycleID", out ItemID checkedLCID ) )
			{
				// DatabaseID -1 is what ConfigurationService stores by default, so a default
				// configuration shows this fixed localized label instead of the name of a
				// repository item.
				if( checkedLCID.DatabaseID == -1 )
				{
					lifeCycleName = Strings.GetString( "STR_RC_WF_CURRENT_LIFE_CYCLE_ANGLE_BRACKETS" );
				}
				else
				{
					RepositoryItem lcItem = await args.Repository.TryGetRepositoryItemAsync<RepositoryItem>( checkedLCID );
					if( lcItem != null )
					{
						lifeCycleName = await lcItem.GetDisplayNameAsync();
					}
				}
			}
			result.Add( new ConfigReportSettingNameValuePair( Strings.GetString( "STR_RC_WF_CHECK_ITEM_IN_LIFECYCLE" ), lifeCycleName ) );
			return result;
		}
	}
}

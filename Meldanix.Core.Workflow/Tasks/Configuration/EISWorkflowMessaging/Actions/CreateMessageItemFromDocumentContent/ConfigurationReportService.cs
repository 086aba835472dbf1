/*
 * Builds the name-value lines shown in the configuration report for this action. Each of the two
 * stored settings is resolved to its repository item. A line with a localized label and the item's
 * display name is added only when that item is found.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.CreateMessageItemFromDocumentContent
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
			: base( module, taskTypeService ) { }

		public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
		{
			var retVal = new List<ConfigReportSetting>();
			// An unresolved message item type just adds no line, and the lifecycle lookup still
			// runs, so the result holds zero, one or two entries, with the type line first.
			var eisMessageItemType = await GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>( args, Common.MessageItemTypeNum );
			if( eisMessageItemType != null )
				retVal.Add(
					new ConfigReportSettingNameValuePair(
						Meldanix.Localization.Strings.GetString( "STR_RC_CATEGORY_MESSAGE_DATA_TYPE" ),
						await eisMessageItemType.GetDisplayNameAsync() ) );

			var wfLifeCycle = await GetRepositoryItemFromConfigItemIDAsync<WFLifeCycle>( args, Common.LifeCycleID );
			if( wfLifeCycle != null )
				retVal.Add(
					new ConfigReportSettingNameValuePair(
						Meldanix.Localization.Strings.GetString( "STR_RC_LIFECYCLE" ),
						await wfLifeCycle.GetDisplayNameAsync() ) );

			return retVal;
		}
	}
}

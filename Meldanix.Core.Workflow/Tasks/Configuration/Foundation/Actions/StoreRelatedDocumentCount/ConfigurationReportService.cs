/*
 * Produces the configuration report for the store-related-document-count action as a single row
 * naming the configured keyword type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.StoreRelatedDocumentCount;


namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.StoreRelatedDocumentCount
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        override public async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			List<ConfigReportSetting> results = new List<ConfigReportSetting>();

			// The typed lookup resolves the stored keyword type ID into a repository item. A null
			// result puts an empty value in the row instead of throwing, so a task with no
			// resolvable keyword type still produces its report row.
			Meldanix.Configuration.Repository.Items.KeywordType keywordType = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.KeywordType>(args, TaskConfiguration.KeywordTypeID_FieldName);
			results.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), keywordType != null ? await keywordType.GetDisplayNameAsync() : string.Empty));

			return results;
		}
	}
}

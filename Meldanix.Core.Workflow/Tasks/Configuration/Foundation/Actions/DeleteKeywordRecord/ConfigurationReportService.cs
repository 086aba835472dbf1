/*
 * Builds report rows for the delete-keyword-record action: one row naming the keyword record type
 * to search, followed by the rows describing the search criteria. The studio configuration is
 * first converted into a typed task configuration, because the criteria rows are built from its
 * SearchCriteria and KeywordValueSettings.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks.Actions.DeleteKeywordRecord;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DeleteKeywordRecord
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
	{
		public ConfigurationReportService(ConfigurationModule? module, Meldanix.Workflow.Tasks.ITaskTypeService? taskTypeService) 
			: base(module, taskTypeService)
		{ }

		public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
		{
			var config = new TaskConfiguration();
			config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);
			var resultList = new List<ConfigReportSetting>();

			// The cast to the concrete repository type throws if args.Repository is any other
			// implementation.
			Meldanix.Configuration.Repository.Repository repository =
				(Meldanix.Configuration.Repository.Repository)args.Repository;

			args.Configuration.TryGetValue(TaskConfiguration.ConfigSearchKeyRecordID, out Meldanix.Common.Core.Configuration.ItemID keywordRecordId);
			KeywordRecordType? keywordRecordType = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(keywordRecordId);
			// This row is added even when the ID does not resolve, with an empty value.
			resultList.Add(new Meldanix.Configuration.Repository.ConfigReport.ConfigReportSettingNameValuePair(
				Meldanix.Localization.Strings.GetString("STR_RC_KEYWORDRECORD"),
				keywordRecordType == null ? string.Empty : await keywordRecordType.GetDisplayNameAsync()));

			resultList.AddRange(await TasksUtils.GetSearchCriteriaSettingItemsAsync(repository, config.SearchCriteria, config.KeywordValueSettings));
			return resultList;
		}
	}
}

/*
 * Builds the name/value rows that a configuration report shows for the copy-keyword-record action.
 * The stored settings are first turned into a typed TaskConfiguration, which supplies the search
 * criteria, keyword value settings and keyword mappings. The source and destination keyword record
 * IDs are read straight from the raw configuration and looked up in the repository for their
 * display names. Rows are added in a fixed order: source, destination, the search criteria rows,
 * then one keyword mapping row.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecord;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecord
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var configuration = new TaskConfiguration();
            configuration.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);
            var resultList = new List<ConfigReportSetting>();
            var repo = (Repository)args.Repository;
            // A missing key and an ID that the repository cannot resolve both leave item null. The
            // row below then shows an empty value instead of failing.
            var item = args.Configuration.TryGetValue("SourceKeyRecordID", out ItemID sourceKeyRecordID) ?
                await repo.TryGetRepositoryItemAsync<KeywordRecordType>(sourceKeyRecordID) : null;
            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_SOURCE_KEYRECORD"), item == null ? string.Empty : await item.GetDisplayNameAsync()));
            var destinationItem = (KeywordRecordType)null;
            if (args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeyRecordID))
                destinationItem = await repo.TryGetRepositoryItemAsync<KeywordRecordType>(destinationKeyRecordID);
            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_DESTINATION_KEYRECORD"), destinationItem == null ? string.Empty : await destinationItem.GetDisplayNameAsync()));
            // The search criteria can add any number of rows, so AddRange is used here. The
            // keyword mapping summary below is always a single row.
            resultList.AddRange(await TasksUtils.GetSearchCriteriaSettingItemsAsync(repo, configuration.SearchCriteria, configuration.KeywordValueSettings));
            resultList.Add(TasksUtils.GetKeywordMappingSettingItem(repo, configuration.KeywordMappings));
            return resultList;
        }
    }
}

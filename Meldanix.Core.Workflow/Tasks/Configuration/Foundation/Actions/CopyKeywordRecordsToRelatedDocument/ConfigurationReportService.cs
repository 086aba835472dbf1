/*
 * Builds the configuration report rows for the action that copies keyword records to a related
 * document. A typed TaskConfiguration supplies the search criteria and keyword mappings. The
 * keyword record type, destination source and destination record are read from the raw
 * configuration. Rows come in this order: keyword group, search criteria rows, the source choice
 * and, only when a specified destination is chosen, the destination record name and the keyword
 * mapping row.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsToRelatedDocument;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsToRelatedDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var config = new TaskConfiguration();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            var resultList = new List<ConfigReportSetting>();
            var repo = (Repository)args.Repository;
            // The base class helper resolves the item stored under KeywordRecordTypeID. A null
            // result is shown as an empty value.
            var binding = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordRecordTypeID");
            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_GROUP"), binding == null ? string.Empty : await binding.GetDisplayNameAsync()));

            resultList.AddRange(await TasksUtils.GetSearchCriteriaSettingItemsAsync(repo, config.SearchCriteria, config.KeywordValueSettings));

            // Same-as-source is the default, so a configuration without a
            // DestinationKeyRecordSource setting is reported as using the same keyword record as
            // the source.
            var copyFromOrToKeywordRecord = DestinationKeywordRecordSource.UseSameKeywordRecordAsSource;
            // The stored long is cast directly to the enum. A value that matches neither named
            // member shows the specified-record text below, but it skips the destination block,
            // which tests for UseSpecifiedKeywordRecord exactly.
            if (args.Configuration.TryGetValue("DestinationKeyRecordSource", out long id))
                copyFromOrToKeywordRecord = (DestinationKeywordRecordSource)id;

            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_SOURCE"), copyFromOrToKeywordRecord == DestinationKeywordRecordSource.UseSameKeywordRecordAsSource ? Strings.GetString("STR_OS_USE_THE_SAME_KEYRECORD_AS_SOURCE") : Strings.GetString("STR_OS_USE_SPECIFIED_KEYRECORD")));

            // The destination record and the mappings are reported only for a specified
            // destination. With same-as-source they are left out of the report, even if they are
            // still stored.
            if (copyFromOrToKeywordRecord == DestinationKeywordRecordSource.UseSpecifiedKeywordRecord)
            {
                var destinationKeywordRecord = (KeywordRecordType)null;
                if (args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeyRecordID))
                    destinationKeywordRecord = await repo.TryGetRepositoryItemAsync<KeywordRecordType>(destinationKeyRecordID);

                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_DESTINATION_KEYRECORD"), destinationKeywordRecord == null ? string.Empty : await destinationKeywordRecord.GetDisplayNameAsync()));

                resultList.Add(TasksUtils.GetKeywordMappingSettingItem(repo, config.KeywordMappings));
            }

            return resultList;
        }
    }
}

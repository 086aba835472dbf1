/*
 * Builds the configuration report for the copy-from-related-document action as a flat list of
 * name/value rows. The stored configuration is read two ways: it is deserialized into a
 * TaskConfiguration for the search criteria, keyword value settings and keyword mappings, and it
 * is queried by key for the group IDs and the destination choice. Group IDs are turned into
 * display names through the repository, one awaited lookup at a time, and the whole list is
 * returned at the end.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions;
using Meldanix.Workflow.Tasks.Actions.CopyKeywordRecordsFromRelatedDocument;
using ConfigRepository = Meldanix.Configuration.Repository.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CopyKeywordRecordsFromRelatedDocument
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Builds report rows in a fixed order: source group, search criteria, destination choice,
        /// then the destination group and mappings only for a specified destination.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            TaskConfiguration config = new();
            // The typed copy supplies only the search criteria, value settings and mappings; the
            // group IDs and the destination choice below are read from args.Configuration by key.
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();
            // The cast requires args.Repository to be a ConfigRepository; any other type throws
            // InvalidCastException before a single row is built.
            ConfigRepository configRepository = (ConfigRepository)args.Repository;


            //KeyRecordType
            RepositoryItem keyRecordType = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordRecordTypeID");
            // An unresolved group shows as an empty value instead of dropping the row.
            resultList.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_OS_SOURCE_KEYRECORD"),
                keyRecordType is not null ? await keyRecordType.GetDisplayNameAsync() : string.Empty));


            IEnumerable<ConfigReportSetting> searchCriteriaSettings =
                await TasksUtils.GetSearchCriteriaSettingItemsAsync(configRepository, config.SearchCriteria, config.KeywordValueSettings);

            // Search criteria rows follow the source group row, in whatever number and order the
            // helper returns them.
            resultList.AddRange(searchCriteriaSettings);

            // A missing DestinationKeyRecordSource is reported as using the source group, matching
            // the validator, which also skips destination checks when the key is absent.
            DestinationKeywordRecordSource destinationKeyRecordSource = DestinationKeywordRecordSource.UseSourceKeyRecord;
            if (args.Configuration.TryGetValue("DestinationKeyRecordSource", out long destinationKeyRecordSource2))
            {
                destinationKeyRecordSource = (DestinationKeywordRecordSource)destinationKeyRecordSource2;
            }

            // Any value other than UseSourceKeyRecord gets the specified-group label, but only
            // exactly UseSpecifiedKeyRecord adds the destination rows below; for example, a stored
            // value matching neither member gets the specified label and no further rows.
            resultList.Add(new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_SOURCE"),
                destinationKeyRecordSource == DestinationKeywordRecordSource.UseSourceKeyRecord
                    ? Strings.GetString("STR_OS_USE_THE_SAME_KEYRECORD_AS_SOURCE")
                    : Strings.GetString("STR_OS_USE_SPECIFIED_KEYRECORD")
            ));

            if (destinationKeyRecordSource == DestinationKeywordRecordSource.UseSpecifiedKeyRecord)
            {
                KeywordRecordType destinationKeyRecordType = null;
                // A missing or unresolved destination ID still yields the row, with an empty
                // value.
                if (args.Configuration.TryGetValue("DestinationKeyRecordID", out ItemID destinationKeyRecordID))
                {
                    // Resolves the ID to a KeywordRecordType; a null result leaves the destination
                    // row's value empty.
                    destinationKeyRecordType =
                        await configRepository.TryGetRepositoryItemAsync<KeywordRecordType>(destinationKeyRecordID);
                }

                resultList.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_OS_DESTINATION_KEYRECORD"),
                    destinationKeyRecordType is not null ? await destinationKeyRecordType.GetDisplayNameAsync() : string.Empty));

                // The mapping row is built from the typed configuration and always follows the
                // destination group row, so the two appear together or not at all.
                resultList.Add(TasksUtils.GetKeywordMappingSettingItem(configRepository, config.KeywordMappings));
            }

            return resultList;
        }
    }
}

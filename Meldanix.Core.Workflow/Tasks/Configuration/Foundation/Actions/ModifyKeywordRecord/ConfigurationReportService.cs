/*
 * Builds the report rows for a modify keyword record action. There is one row for the keyword
 * record type, then rows for the search criteria, then one row for the modification settings. The
 * raw configuration is converted into a typed TaskConfiguration, and the search and modification
 * settings are read from that typed object. SearchKeyRecordID, however, is read straight from the
 * raw configuration. The repository is cast to the concrete Config.Repository type that the lookup
 * and the TasksUtils helpers use.
 */
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.ModifyKeywordRecord;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ModifyKeywordRecord
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            TaskConfiguration config = new TaskConfiguration();
            // The conversion fills SearchCriteria, KeywordValueSettings and
            // ModificationKeywordValueSettings, which the helper calls below read.
            config.ConvertFromStudioTaskConfiguration(Meldanix.Common.Core.Workflow.TaskConfigurationSerializationContext.Instance, args.Configuration);

            List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting> resultList = new List<Meldanix.Common.Core.Repository.ConfigReport.ConfigReportSetting>();
            // An explicit cast, so a repository of another type throws InvalidCastException here.
            var repository = (Config.Repository)args.Repository;

            // Get the KeywordRecordType summary
            Config.Items.KeywordRecordType krt = null;
            // When SearchKeyRecordID is absent, krt stays null and the row below shows an empty
            // value.
            if (args.Configuration.TryGetValue("SearchKeyRecordID", out Meldanix.Common.Core.Configuration.ItemID keyRecID))
            {
                krt = await repository.TryGetRepositoryItemAsync<Config.Items.KeywordRecordType>(keyRecID);
            }

            // This row is always added first, even when the record type is unset or did not
            // resolve.
            resultList.Add(new Config.ConfigReport.ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_KEYWORDRECORD"), krt == null ? string.Empty : await krt.GetDisplayNameAsync()));

            // Get the item summary for each KeywordValueSetting
            resultList.AddRange(await TasksUtils.GetSearchCriteriaSettingItemsAsync(repository, config.SearchCriteria, config.KeywordValueSettings));

            // Get the item summary for each ModificationKeywordValueSetting
            resultList.Add(await TasksUtils.GetModificationKeywordSettingItemAsync(repository, config.ModificationKeywordValueSettings));

            // The order of the list is fixed: the record type row, then the search criteria rows,
            // then the single modification row.
            return resultList;
        }
    }
}

/*
 * Builds two configuration report rows for the add-keyword-record action. The first is the keyword
 * record type's display name, and the second summarizes the modification keyword values through
 * TasksUtils. The raw configuration is converted into the typed TaskConfig to reach
 * ModificationKeywordValueSettings, while the record type ID is read directly from the raw
 * settings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using TaskConfig = Meldanix.Workflow.Tasks.Actions.AddKeywordRecord.TaskConfiguration;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeywordRecord
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            TaskConfig config = new TaskConfig();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();
            // The cast to the concrete Repository is needed for TryGetRepositoryItemAsync. Any
            // other IRepository implementation would throw InvalidCastException here.
            Repository repository = (Repository)args.Repository;

            KeywordRecordType kgType = null;
            if (args.Configuration.TryGetValue("SourceKeyRecordID", out ItemID kgTypeID))
            {
                kgType = await repository.TryGetRepositoryItemAsync<KeywordRecordType>(kgTypeID).ConfigureAwait(false);
            }
            // This row is always added. Its value is empty text when the ID is missing or no
            // record type is found.
            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDRECORD"), kgType == null ? string.Empty : await kgType.GetDisplayNameAsync()));

            resultList.Add(await TasksUtils.GetModificationKeywordSettingItemAsync(repository, config.ModificationKeywordValueSettings).ConfigureAwait(false));

            return resultList;
        }
    }
}

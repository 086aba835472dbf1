/*
 * Builds the configuration-report rows for the Begin Keyword Record action. It produces one
 * name/value row labelled with the keyword-record string, and the value depends on where the
 * keyword record type comes from. When the stored flag says it comes from a property, the row
 * shows the stored property name through a parameterized string. Otherwise the stored type ID is
 * resolved to a repository item through the base class, and that item's display name is shown.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.BeginKeywordRecord;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.BeginKeywordRecord
{
    /// <summary>
    /// Provides functionality to output task configurations to configuration reports.
    /// </summary>
    sealed class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes an instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The module associated with the workflow.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Always returns exactly one setting, whichever branch runs. The list is built eagerly
        /// because the method has to await the repository lookup.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            // A missing or false flag sends the configuration to the repository-item branch.
            args.Configuration.TryGetValue<bool>("IsKwtRecordFromProp", out var isKwtRecordFromProp);
            if (isKwtRecordFromProp)
            {
                string propertyName;
                // If the key is absent, propertyName is left null and that null is passed into the
                // formatted string.
                args.Configuration.TryGetValue("KwtRecordPropertyName", out propertyName);
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDRECORD"), Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
            }
            else
            {
                RepositoryItem repoItem = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordRecordTypeID");
                // When the lookup finds no item, the row is still added, with an empty value.
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDRECORD"), repoItem is not null ? await repoItem.GetDisplayNameAsync() : string.Empty));
            }

            return settings;
        }
    }
}

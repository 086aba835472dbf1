/*
 * Builds the report rows for a queue rule from the queue stored under "QueueID". When the queue
 * and its lifecycle both resolve, a lifecycle row comes first. Next comes the queue row, and then,
 * if a related configuration exists, the checkbox for using related items for tasks.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInQueue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
                ConfigurationModule module,
                ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async System.Threading.Tasks.Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var list = new List<ConfigReportSetting>();
            WFQueue queue = await this.GetRepositoryItemFromConfigItemIDAsync<WFQueue>(args, "QueueID");
            if (queue != null)
            {
                // The lifecycle row is left out entirely when the queue or its lifecycle cannot be
                // resolved.
                WFLifeCycle lifeCycle = await queue.GetLifeCycleAsync();
                if (lifeCycle != null)
                    list.Add(new ConfigReportSettingNameValuePair(Localization.Strings.GetString("STR_RC_LIFECYCLE"), await lifeCycle.GetDisplayNameAsync()));
            }
            // Unlike the lifecycle row, the queue row is always present; its value is empty when
            // the queue is not found.
            list.Add(new ConfigReportSettingNameValuePair(Localization.Strings.GetString("STR_RC_QUEUE"), queue != null ? await queue.GetDisplayNameAsync() : string.Empty));
            if (args.Configuration.RelatedConfiguration != null)
            {
                bool useRelatedItemsForTasks;
                // A missing key leaves the flag false, so the checkbox shows unchecked.
                args.Configuration.TryGetValue("UseRelDocsForTasks", out useRelatedItemsForTasks);
                list.Add(new ConfigReportSettingCheckBox(Localization.Strings.GetString("STR_RC_WF_USER_REL_ITEM_FOR_TASK"), useRelatedItemsForTasks));
            }
            return list;
        }
    }
}

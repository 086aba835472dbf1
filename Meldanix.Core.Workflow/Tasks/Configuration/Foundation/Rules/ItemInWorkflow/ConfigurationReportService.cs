/*
 * Builds the report rows for the workflow location rule in one of two modes chosen by
 * "AnywhereInWF". In anywhere mode it shows a fixed location text plus the exclude-current-queue
 * checkbox. Otherwise it resolves the selected queues and groups them by lifecycle into one
 * Location section, with one named list per lifecycle. In both modes the related-items checkbox is
 * added last, but only when a related configuration exists.
 */
using System.Collections.Generic;
using System.Linq;
using MeldanixLib = Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.ItemInWorkflow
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
            bool anywhereInWorkflow;
            // A missing key leaves the flag false, so an unset flag falls into the queue-list
            // branch.
            args.Configuration.TryGetValue("AnywhereInWF", out anywhereInWorkflow);

            // When "Any where in workflow" is selected
            if (anywhereInWorkflow)
            {
                list.Add(new ConfigReportSettingNameValuePair(Localization.Strings.GetString("STR_LOCATION"), Localization.Strings.GetString("STR_RC_ANY_WHERE_IN_WORKFLOW")));
                bool excludeCurrentQueue;
                args.Configuration.TryGetValue("ExcludeCurrentQueue", out excludeCurrentQueue);
                list.Add(new ConfigReportSettingCheckBox(Localization.Strings.GetString("STR_RC_WF_EXCLUDE_CURRENT_QUEUE"), excludeCurrentQueue));
            }
            else
            {
                // The SortedDictionary uses WFLifeCycle's default comparer both to match keys and
                // to order them, so queues that share a lifecycle collect in one list.
                var map = new System.Collections.Generic.SortedDictionary<WFLifeCycle, System.Collections.Generic.List<WFQueue>>();
                var queues = await this.GetRepositoryItemsFromConfigItemIDAsync(args, "QueueIds");
                if (queues.Length > 0)
                {
                    // OfType skips resolved items that are not WFQueue. Queues whose lifecycle is
                    // null are dropped from the report.
                    foreach (WFQueue queue in queues.OfType<WFQueue>())
                    {
                        WFLifeCycle lifeCycle = await queue.GetLifeCycleAsync();
                        if (lifeCycle != null)
                        {
                            System.Collections.Generic.List<WFQueue> lifeCycleQueues;
                            // For example, queues A and B in lifecycle L1 and queue C in L2 give {
                            // L1: [A, B], L2: [C] }. Within each list, queues keep the order in
                            // which the items were returned.
                            if (!map.TryGetValue(lifeCycle, out lifeCycleQueues))
                            {
                                lifeCycleQueues = new System.Collections.Generic.List<WFQueue>();
                                map.Add(lifeCycle, lifeCycleQueues);
                            }
                            lifeCycleQueues.Add(queue);
                        }
                    }
                }

                var locationSection = new ConfigReportSettingSection(Localization.Strings.GetString("STR_LOCATION"));
                // The pairs are re-sorted by the lifecycle's DisplayName property, replacing the
                // dictionary's own order. The heading text itself comes from GetDisplayNameAsync.
                foreach (System.Collections.Generic.KeyValuePair<WFLifeCycle, System.Collections.Generic.List<WFQueue>> pair in map.OrderBy(o => o.Key.DisplayName))
                {
                    locationSection.Items.Add(new ConfigReportSettingList(await pair.Key.GetDisplayNameAsync(), await MeldanixLib.AsyncUtils.SelectAsync(pair.Value, o => o.GetDisplayNameAsync())));
                }
                // The section is added even when the map is empty, so a rule with no resolvable
                // queues still shows a Location heading with no lists.
                list.Add(locationSection);
            }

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

/*
 * Builds the configuration-report entries for tasks that create child work items. A subclass
 * supplies its own entries through GetSettingItemsOverrideAsync, and the sealed
 * GetSettingItemsAsync then appends the shared entries read through ChildWorkItemsConfiguration:
 * where children go, the parent's transition queue, and the two flags as check boxes. Labels come
 * from localized strings, and item IDs are turned into displayed values against args.Repository.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    internal abstract class ChildWorkItemsConfigurationReportServiceBase : ConfigurationReportServiceBase
    {
        public ChildWorkItemsConfigurationReportServiceBase(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Sealed so every derived report keeps the same order: subclass entries first, then the
        /// child destination, the transition queue and the two check boxes.
        /// </summary>
        public sealed override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
            Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();
            // Subclass entries are awaited and added before any shared entry is appended, which
            // fixes their position at the top of the list.
            settings.AddRange(await GetSettingItemsOverrideAsync(args));

            var taskConfiguration = new ChildWorkItemsConfiguration(args.Configuration);
            // A null life cycle adds no destination entry at all; the transition queue and the two
            // check boxes are still added below.
            if (taskConfiguration.ChildLifeCycleID != null)
            {
                // Database ID 0 matches the registered default life cycle: the report shows a
                // section with a fixed life-cycle label instead of looking up a life cycle, plus
                // the queue when one is set.
                if (taskConfiguration.ChildLifeCycleID.DatabaseID == 0)
                {
                    var policySection =
                        new ConfigReportSettingSection(Strings.GetString("STR_OS_CHILDREN_ENTER_LCQUEUE"));
                    policySection.Items.Add(
                        new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_LIFECYCLE"),
                            Strings.GetString("STR_OS_BRACKET_CURLC_BRACKET")));
                    // The queue row is left out when ChildQueueID is null or None, for example
                    // right after ChildLifeCycleID changed and its callback reset the queue.
                    if (taskConfiguration.ChildQueueID != null && taskConfiguration.ChildQueueID != ItemID.None)
                    {
                        policySection.Items.Add(await ConfigReportSettingNameValuePair.CreateAsync(
                          Strings.GetString("STR_OS_QUEUE"), args.Repository, taskConfiguration.ChildQueueID));
                    }

                    settings.Add(policySection);
                }
                else
                {
                    // Any other life cycle is reported as a single name/value entry resolved from
                    // the repository, with no queue entry.
                    settings.Add(
                        await ConfigReportSettingNameValuePair.CreateAsync(
                            Strings.GetString("STR_OS_CHILDREN_ENTER_THIS_LC"), args.Repository,
                            taskConfiguration.ChildLifeCycleID));
                }
            }

            // Added unconditionally, whatever value TransitionParentToQueueID holds.
            settings.Add(
                await ConfigReportSettingNameValuePair.CreateAsync(
                    Strings.GetString("STR_OS_TRANSQUEUE_WHEN_CHILDRENCOMPLETE"), args.Repository,
                    taskConfiguration.TransitionParentToQueueID));
            settings.Add(
                new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_DEL_EXISTING_CHILD_WORK_ITEMS"),
                    taskConfiguration.DeleteExistingChildWorkItems));
            settings.Add(
                new ConfigReportSettingCheckBox(Strings.GetString("STR_OS_CPYPERSISTPROPBAG_TO_CHILDWORKITEMS"),
                    taskConfiguration.CopyPersistPropBagToChildWorkItems));
            return settings;
        }

        /// <summary>
        /// Its result is passed to List.AddRange, which throws on null, so implementations must
        /// return an empty sequence when they have nothing to add.
        /// </summary>
        protected abstract Task<IEnumerable<ConfigReportSetting>> GetSettingItemsOverrideAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args);
    }
}

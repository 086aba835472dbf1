/*
 * Builds the configuration report rows for the add-to-other-life-cycle action. The life cycle row
 * always comes first and the queue row second. Each row shows either the configured property name
 * inside the localized "from property" text or the display of a fixed repository item resolved
 * through CreateAsync. Only when the queue comes from a property is a third row added, a check box
 * for the initial-queue fallback.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddItemToOtherLifeCycle
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// The list always holds two or three settings: two when the queue is fixed and three when
        /// it is read from a property.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            bool getLifeCycleFromProperty = false;
            args.Configuration.TryGetValue("GetLifeCycleFromProperty", out getLifeCycleFromProperty);
            if (getLifeCycleFromProperty)
            {
                args.Configuration.TryGetValue("LifeCyclePropertyName", out string lifeCyclePropertyName);
                // The property name is used as the format argument even if the key is absent,
                // because the lookup result is not checked.
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_LIFECYCLE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", lifeCyclePropertyName)));
            }
            else
            {
                args.Configuration.TryGetValue("LifeCycleID", out ItemID lifeCycleID);
                // In fixed mode the stored ID is resolved against args.Repository so the report
                // can show the item's name. ConfigureAwait(false) means the continuation does not
                // need the caller's context.
                resultList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_LIFECYCLE"), args.Repository, lifeCycleID).ConfigureAwait(false));
            }

            args.Configuration.TryGetValue("GetQueueFromProperty", out bool getQueueFromProperty);
            if (getQueueFromProperty)
            {
                args.Configuration.TryGetValue("QueuePropertyName", out string queuePropertyName);
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", queuePropertyName)));
                // The initial-queue flag is reported only in property mode, where it governs what
                // happens when the property does not exist.
                args.Configuration.TryGetValue("UseInitialQueue", out bool useInitialQueue);
                resultList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_USE_INITIAL_QUEUE_IF_PROP_DOES_NOT_EXIST"), useInitialQueue));
            }
            else
            {
                // Mirrors the life cycle branch: a fixed queue ID is resolved to a named row
                // through the repository.
                args.Configuration.TryGetValue("QueueID", out ItemID queueID);
                resultList.Add(await ConfigReportSettingNameValuePair.CreateAsync(Strings.GetString("STR_RC_QUEUE"), args.Repository, queueID).ConfigureAwait(false));
            }

            return resultList;
        }
    }
}

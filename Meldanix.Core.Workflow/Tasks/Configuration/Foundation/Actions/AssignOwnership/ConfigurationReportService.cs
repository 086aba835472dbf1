/*
 * Builds the name/value rows that describe one configured ownership action in a configuration
 * report. It reads the task configuration from the args and uses the base class to resolve the
 * stored queue, user, other-queue and keyword-type IDs to repository items. Each item becomes a
 * localized display name. The rows come out in a fixed order: the queue's life cycle if there is
 * one, then the queue, then at most one row for the new owner.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AssignOwnership
{
    /// <summary>
    /// The Set Ownership configuration report service.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationReportService"/> class.
        /// </summary>
        /// <param name="module">The module.</param>
        /// <param name="taskTypeService">The task type service.</param>
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets the setting items asynchronously.
        /// </summary>
        /// <param name="args">The configuration arguments.</param>
        /// <returns>The task that contains a chainable collection of settings.</returns>
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            // Rows are added in the order the report shows them, so the life cycle row, when
            // present, comes before the queue row.
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            // When no queue item comes back, the queue row shows the localized current-queue label
            // instead of a name.
            WFQueue queue = await GetRepositoryItemFromConfigItemIDAsync<WFQueue>(args, "QueueID");

            if (queue != null)
            {
                var lifeCycle = await queue.GetLifeCycleAsync(default); // DevSkim: ignore DS189424, DS164221
                // A queue without a life cycle gets no life cycle row; only the queue row is
                // added.
                if (lifeCycle != null)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ASSIGNED_IN_LIFECYCLE"), await lifeCycle.GetDisplayNameAsync()));
                }
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), await queue.GetDisplayNameAsync()));
            }
            else
            {
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_QUEUE"), Strings.GetString("STR_RC_CURRENT_QUEUE_ANGLE_BRACKETS")));
            }

            // The TryGetValue result is ignored. If GetOwnerFrom is missing, getOwnerFrom stays 0
            // and is cast like any stored value. A value that matches none of the cases below adds
            // no owner row.
            args.Configuration.TryGetValue("GetOwnerFrom", out long getOwnerFrom);
            switch ((SetOwnershipTo)getOwnerFrom)
            {
                case SetOwnershipTo.CurrentUser:
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SET_NEW_OWNER_TO"), Strings.GetString("STR_RC_CURRENTUSER")));
                    break;
                case SetOwnershipTo.User: {
                        // A user lookup that returns null gives an empty display name instead of
                        // skipping the row, so the owner row is still added.
                        var user = await GetRepositoryItemFromConfigItemIDAsync(args, "UserID");
                        settings.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_SET_NEW_OWNER_TO"),
                            user == null ? string.Empty : await user.GetDisplayNameAsync()));
                    }
                    break;
                case SetOwnershipTo.OtherQueue: {
                        // The queue name is put into a localized string with a parameter. If the
                        // other queue cannot be resolved, an empty name is inserted.
                        var otherQueue = await GetRepositoryItemFromConfigItemIDAsync(args, "OtherQueueID");
                        settings.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_SET_NEW_OWNER_TO"),
                            Strings.GetString("STR_CUR_OR_LAST_OWNER_IN_Q_PARAM", (otherQueue == null ? string.Empty : await otherQueue.GetDisplayNameAsync()))));
                    }
                    break;
                case SetOwnershipTo.KeywordType: {
                        // As with the other lookups, an unresolved keyword type still yields an
                        // owner row, with an empty name inside the localized text.
                        var keywordType = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
                        settings.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_SET_NEW_OWNER_TO"),
                            Strings.GetString("STR_FROM_KEYWORD_PARAM", (keywordType == null ? string.Empty : await keywordType.GetDisplayNameAsync()))));
                    }
                    break;
                case SetOwnershipTo.PropertyName: {
                        // If PropertyName is missing, propertyName is null, and that null is
                        // passed into the localized format.
                        args.Configuration.TryGetValue("PropertyName", out string propertyName);
                        settings.Add(new ConfigReportSettingNameValuePair(
                            Strings.GetString("STR_SET_NEW_OWNER_TO"),
                            Strings.GetString("STR_FROM_PROPERTY_PARAM", propertyName)));
                    }
                    break;
            }

            return settings;
        }
    }
}

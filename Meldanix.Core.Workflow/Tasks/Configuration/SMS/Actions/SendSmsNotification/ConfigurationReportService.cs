using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.SMS.Actions.SendSmsNotification
{
    /// <summary>
    /// Builds the configuration report rows: the SMS profile and the notification, each shown by
    /// its repository name.
    /// </summary>
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var reportSettings = new List<ConfigReportSetting>();

            // We return NULL for the item if we can't find the item in the repository to avoid a crash.
            RepositoryItem smsProfileItem =
                await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.SmsProfileId);
            // A profile that is missing or deleted produces a row with an empty value rather than
            // being left out, so the report always has two rows.
            reportSettings.Add(
                new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_OS_TMB_PROFILE"),
                smsProfileItem == null ? string.Empty : await smsProfileItem.GetNameAsync()));

            // We return NULL for the item if we can't find the item in the repository to avoid a crash.
            RepositoryItem notificationItem =
                await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.Notification);
            reportSettings.Add(
                new ConfigReportSettingNameValuePair(
                Strings.GetString("STR_RC_NOTIFICATION"),
                notificationItem == null ? string.Empty : await notificationItem.GetNameAsync()));

            return reportSettings;
        }
    }
}

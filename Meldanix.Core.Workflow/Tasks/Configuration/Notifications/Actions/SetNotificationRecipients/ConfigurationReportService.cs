/*
 * Builds the configuration report lines for the set-recipients action. It first takes the keyword
 * or property line from the shared distribution-id report service. It then adds one line naming
 * the recipient property, labelled as successful or unsuccessful recipients according to the
 * numeric RecipProp setting.
 */
using Meldanix.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using System.Threading.Tasks;
using System;
using System.Collections.Generic;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Core.Workflow.Common;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Actions.SetNotificationRecipients
{
    class ConfigurationReportService : Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// The distribution-id lines come first, so the recipient line, when there is one, is
        /// always last.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultsList = new List<ConfigReportSetting>();
            var distidConfigReportService = new DistIDConfigurationReportService();
            resultsList.AddRange(await distidConfigReportService.GetSettingItemsAsync(args));

            // A missing RecipProp stays 0 and is cast to the status enum. A value that matches
            // none of the three cases adds no recipient line.
            args.Configuration.TryGetValue("RecipProp", out long recipProp);

            EmailRecipientStatusInformation recipPropType = (EmailRecipientStatusInformation)recipProp;
            switch (recipPropType)
            {
                // Primary and Carbon both use the successful-recipients label; only Unsuccessful
                // gets its own label. A missing RecipPropName shows as an empty value.
                case EmailRecipientStatusInformation.Primary:
                    {
                        args.Configuration.TryGetValue("RecipPropName", out string recipientPropName);
                        resultsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_NOTI_SUCCESSFUL_RECIPS"), recipientPropName ?? string.Empty));
                    }
                    break;
                case EmailRecipientStatusInformation.Carbon:
                    {
                        args.Configuration.TryGetValue("RecipPropName", out string recipientPropName);
                        resultsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_NOTI_SUCCESSFUL_RECIPS"), recipientPropName ?? string.Empty));
                    }
                    break;
                case EmailRecipientStatusInformation.Unsuccessful:
                    {
                        args.Configuration.TryGetValue("RecipPropName", out string recipientPropName);
                        resultsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_OS_NOTI_UNSUCCESSFUL_RECIPS"), recipientPropName ?? string.Empty));
                    }
                    break;
            }

            return resultsList;
        }
    }
}

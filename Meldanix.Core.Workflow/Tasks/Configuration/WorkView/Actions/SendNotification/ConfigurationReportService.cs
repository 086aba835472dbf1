/*
 * Builds the rows of a configuration report for the notification action from the stored property
 * bag and XML. Application and class rows come first, followed by a row or a section chosen by the
 * stored notification source value.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SendNotification
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Only the two known source values add output. A missing NotificationSource key leaves
        /// notificationSourceID at 0, which matches no case, so the report then holds at most the
        /// application rows.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var retVal = new List<ConfigReportSetting>();

            if (args.Configuration.TryGetValue(PropertyNames.ApplicationID, out ItemID applicationID))
            {
                // A DatabaseID of 0 is reported with the shared-resources label instead of looking
                // up the application; any other value goes to the base helper with true.
                if (applicationID.DatabaseID == 0)
                {
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_APPLICATION"), Strings.GetString("STR_WV_SHARED_RESOURCES")));
                }
                else 
                {
                    retVal.AddRange(await GetWVAppAndClassReportSettingsAsync(args, true));
                }
            }

            args.Configuration.TryGetValue(PropertyNames.NotificationSource, out long notificationSourceID);
            
            // add notification info if we actually know it
            var notificationSource = (NotificationSourceType)notificationSourceID;
            switch (notificationSource)
            {
                case NotificationSourceType.ExistingNotification:
                    var notification = await GetRepositoryItemFromConfigItemIDAsync(args, PropertyNames.NotificationID) as RepositoryItem;
                    // A notification that cannot be resolved, or that is not a RepositoryItem,
                    // shows an empty value instead of failing.
                    retVal.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_SEND_EXISTING_NOTIFICATION"), notification == null ? string.Empty : await notification.GetDisplayNameAsync()));
                    break;
                case NotificationSourceType.DynamicNotification:
                    // The custom section lists From, To, Subject and Message from the XML, but not
                    // Cc or Bcc. Nothing is added when LoadSimpleXMLConfig returns null.
                    var configuration = XMLSimpleConfig.LoadSimpleXMLConfig(args.Configuration);
                    if (configuration != null)
                    {
                        var notificationInfoSection = new ConfigReportSettingSection(Strings.GetString("STR_WV_SEND_CUSTOM_NOTIFICATION"));
                        notificationInfoSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_FROM_COLON"), configuration["From"]));
                        notificationInfoSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_TO_COLON"), configuration["To"]));
                        notificationInfoSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_SUBJECT_COLON"), configuration["Subject"]));
                        notificationInfoSection.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_WV_MESSAGE_COLON"), configuration["Message"]));
                        retVal.Add(notificationInfoSection);
                    }
                    break;
            }
            return retVal;
        }

        /// <summary>
        /// Read from the same NotificationSource key that Configuration writes. Its values are 1
        /// and 2, because DynamicNotification follows ExistingNotification implicitly.
        /// </summary>
        public enum NotificationSourceType
        {
            ExistingNotification = 1,
            DynamicNotification
        }
    }
}

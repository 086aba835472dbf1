/*
 * Builds the report lines for the check-notification-completed rule.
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

namespace Meldanix.Core.Workflow.Tasks.Configuration.Notifications.Rules.CheckNotificationCompleted
{
    class ConfigurationReportService : Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService) { }

        /// <summary>
        /// Returns the shared distribution-id lines unchanged, so the result is empty when
        /// UsePropertyName is absent.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultsList = new List<ConfigReportSetting>();
            var distidConfigReportService = new DistIDConfigurationReportService();
            return await distidConfigReportService.GetSettingItemsAsync(args);
        }

    }
}

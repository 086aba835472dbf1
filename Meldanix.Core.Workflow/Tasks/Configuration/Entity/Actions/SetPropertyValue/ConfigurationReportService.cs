/*
 * Builds the report rows for the set-property-value action, in this order: the workflow entity
 * context, the target property name, and the entity field used as the source.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Localization;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Entity.Actions.SetPropertyValue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var items = new List<ConfigReportSetting>();

            // The base helper looks up the context's display name asynchronously, so the await
            // must finish before the row is added.
            string entityContextDisplayName = await GetEntityContextDisplayNameAsync(args);
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CONTEXT"), entityContextDisplayName));

            // The property name is shown as stored, with no lookup. If the key is missing, the row
            // shows whatever TryGetValue leaves in the out variable.
            args.Configuration.TryGetValue("PropertyName", out string PropertyNameValue);
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), PropertyNameValue));

            // The stored field name is turned into its display name through the base helper.
            string fieldName = await GetEntityFieldDisplayNameAsync(args, "EntityFieldName");
            items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_ENTITYFIELD"), fieldName));

            return items;
        }
    }
}

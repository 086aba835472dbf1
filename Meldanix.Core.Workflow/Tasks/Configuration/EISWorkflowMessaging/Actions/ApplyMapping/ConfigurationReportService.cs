/*
 * Builds the apply-mapping action's report rows asynchronously. The stored item type and mapping
 * IDs are resolved to repository items and shown by display name, and the error property name is
 * added last.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyMapping;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

using static Common;

#pragma warning disable SA1601 // Partial elements should be documented

/// <summary>
/// Generates the configuration report for Apply ItemType Mapping to Message.
/// </summary>
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    /// <inheritdoc/>
    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
    {
        var list = new List<ConfigReportSetting>();

        // A row is added only when the lookup returns an item; otherwise the setting is left out
        // of the report.
        EISMessageItemType? eisMessageItemType = await this.GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, MessageItemTypeNum);
        if (eisMessageItemType != null)
        {
            // The display name is awaited before the row is built, so the lookups run one after
            // another.
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"),
                    await eisMessageItemType.GetDisplayNameAsync()));
        }

        EISMessageItemTypeMapping? mappingItemType = await this.GetRepositoryItemFromConfigItemIDAsync<EISMessageItemTypeMapping>(args, MessageItemTypeMappingNum);
        if (mappingItemType != null)
        {
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_MAPPING"),
                    await mappingItemType.GetDisplayNameAsync()));
        }

        // Configuration.WriteOverride always writes this key, putting an empty string in place of
        // null, so this row can appear with an empty value.
        if (args.Configuration.TryGetValue(ErrorMessageProperty, out string errorMessageProperty))
        {
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_ERROR_MSG_PROPHOLDER"),
                    errorMessageProperty));
        }

        // The list keeps the order of the checks above: type, mapping, error property.
        return list;
    }
}

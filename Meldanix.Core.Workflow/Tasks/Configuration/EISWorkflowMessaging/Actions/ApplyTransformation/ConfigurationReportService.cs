/*
 * Builds the transform-message action's report rows asynchronously, using string keys that must
 * match those in its configuration, dependency and validation services. The transformation name
 * holder and the include-workflow-properties checkbox appear only when their keys exist. The
 * message item type and the transformation appear only when their IDs resolve to repository items,
 * and are shown by display name.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.EISWorkflowMessaging.Actions.ApplyTransformation;

using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Tasks.Configuration.Attributes;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;

internal class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(
        ConfigurationModule module,
        ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    {
    }

    public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(
        ConfigurationArgs args)
    {
        var list = new List<ConfigReportSetting>();

        if (args.Configuration.TryGetValue("eismsgtransformname_holder", out string transformName))
        {
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_PROPERTY_NAME"),
                    transformName));
        }

        // This is the same key string as the apply-mapping action's MessageItemTypeNum.
        EISMessageItemType? eisMessageItemType =
            await this.GetRepositoryItemFromConfigItemIDAsync<EISMessageItemType>(args, "eismsgitemtypenum");
        if (eisMessageItemType != null)
        {
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_CATEGORY_MESSAGE_DATA_TYPE"),
                    await eisMessageItemType.GetDisplayNameAsync()));
        }

        // Skipped when the lookup returns null, as for the item type above.
        EISMsgItemTransformation? eisMsgItemTransform =
            await this.GetRepositoryItemFromConfigItemIDAsync<EISMsgItemTransformation>(args, "eismsgitemtypetrnsfrmnum");
        if (eisMsgItemTransform != null)
        {
            list.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_TRANSFORMATION"),
                    await eisMsgItemTransform.GetDisplayNameAsync()));
        }

        // The initial false is overwritten by the out argument. The checkbox row appears only when
        // the key exists, which the default seeded at creation provides.
        bool includeWorkflowProperties = false;
        if (args.Configuration.TryGetValue("IncludeWorkflowProperties", out includeWorkflowProperties))
        {
            list.Add(
                new ConfigReportSettingCheckBox(
                    Strings.GetString("STR_OS_INCLUDE_WORKFLOW_PROPERTIES"),
                    includeWorkflowProperties
                )
            );  
        }

        // Rows follow the order of the checks: name, type, transformation, checkbox.
        return list;
    }
}

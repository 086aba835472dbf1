/*
 * Reports a single row for the property-exists rule: the configured property name.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.PropertyExists;

class ConfigurationReportService : ConfigurationReportServiceBase
{
    public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
        : base(module, taskTypeService)
    { }

    /// <summary>
    /// This is an iterator, so the configuration is read only when the caller enumerates. The row
    /// is yielded whether or not the key exists.
    /// </summary>
    public override IEnumerable<ConfigReportSetting>? GetSettingItems(ConfigurationArgs args)
    {
        args.Configuration.TryGetValue("PropertyName", out string? propertyName);

        yield return new ConfigReportSettingNameValuePair(Meldanix.Localization.Strings.GetString("STR_RC_PROPERTY_NAME"),
                                                          propertyName);
    }
}

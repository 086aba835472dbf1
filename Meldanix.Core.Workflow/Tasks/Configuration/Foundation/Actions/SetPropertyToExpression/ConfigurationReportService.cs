/*
 * Lists two report rows for the set-property-to-expression action: the target property name and
 * the expression text, each read straight from the stored configuration. The rows come from a
 * synchronous iterator.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetPropertyToExpression
{
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;
    using System.Collections.Generic;

    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// As an iterator, the method reads the configuration only when the caller enumerates it,
        /// and a missing key still yields a row with whatever value TryGetValue leaves.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            args.Configuration.TryGetValue("PropertyName", out string propName);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propName);

            args.Configuration.TryGetValue("Expression", out string exp);
            yield return new ConfigReportSettingNameValuePair(Strings.GetString("STR_EXPRESSION"), exp);
        }
    }
}

/*
 * Builds the configuration report for the increment/decrement property value action: the property
 * name, an Increment check box and the amount, each read straight from the raw configuration by
 * the same keys the configuration and validation services use. Because the method is an iterator,
 * each key is read only when the caller enumerates to that line, and the lines always come in this
 * order.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementPropertyValue;
using System.Collections.Generic;
using System.Text;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementPropertyValue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// A missing value reports as its default: an empty property, increment checked, and an
        /// amount of 0.
        /// </summary>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            args.Configuration.TryGetValue("SrcProperty", out string property);

            yield return new ConfigReportSettingNameValuePair(
                Meldanix.Localization.Strings.GetString("STR_RC_PROPERTY"),
                property);

            // This reads the DecrementValue key written by SetDefaultConfiguration, so a fresh
            // action reports the Increment box checked.
            args.Configuration.TryGetValue("DecrementValue", out bool decrementValue);

            // The stored flag means decrement, so it is negated to fit the Increment check box.
            yield return new ConfigReportSettingCheckBox(
                Meldanix.Localization.Strings.GetString("STR_RC_INCREMENT"),
                !decrementValue);

            args.Configuration.TryGetValue("Amount", out long amount);

            // The amount is shown on its own, apart from the check box, so a stored 5 with
            // DecrementValue true reports as amount 5 with Increment unchecked.
            yield return new ConfigReportSettingNameValuePair(
                Meldanix.Localization.Strings.GetString("STR_RC_AMOUNT"),
                amount.ToString());
        }
    }
}

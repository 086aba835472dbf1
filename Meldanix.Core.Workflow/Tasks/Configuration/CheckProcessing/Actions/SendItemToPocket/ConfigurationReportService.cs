/*
 * Report for the send-item-to-pocket action. It yields one name/value pair labelled with the
 * literal "Pocket" and holding the configured "SendItemToPocketProperty" text.
 * ConfigurationService sets that same key to empty by default, and ValidationService requires it.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.CheckProcessing.Actions.SendItemToPocket
{
    using System.Collections.Generic;
    using Meldanix.Common;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Localization;
    using Meldanix.Workflow.Tasks;

    /// <inheritdoc cref="Meldanix.Core.Workflow.Tasks.Configuration.ConfigurationReportServiceBase" />
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(
            ConfigurationModule module,
            ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            string value = string.Empty;

            // As value is passed as out, its initializer is replaced by whatever TryGetValue
            // assigns, so a missing key is reported with that assigned value.
            args.Configuration.TryGetValue("SendItemToPocketProperty", out value);
            yield return new ConfigReportSettingNameValuePair("Pocket", value);
        }

        private bool IsFlagSet(ConfigurationArgs args, CheckProcessingActionFlags flagToCheck)
        {
            long flags = 0;
            return args.Configuration.TryGetValue("Flags", out flags) && FlagUtility.IsFlagSet(flags, flagToCheck);
        }


    }
}

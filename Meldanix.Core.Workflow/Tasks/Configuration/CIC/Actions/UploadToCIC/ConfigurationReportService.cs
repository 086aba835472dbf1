/*
 * Builds the configuration report for the upload-to-CIC action. It reads the task's "Flags" value
 * from the configuration arguments and reports one check box that shows whether the
 * CIC_DisplayHTML action flag is set. The constructor only passes the module and task type service
 * on to the base class.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.CIC.Actions.UploadToCIC
{
    using System.Collections.Generic;
    using Meldanix.Common;
    using Meldanix.Common.Core.Repository.ConfigReport;
    using Meldanix.Common.Core.Workflow.Tasks;
    using Meldanix.Configuration.Repository.ConfigReport;
    using Meldanix.Workflow.DatabaseFlags;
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
            long flags = 0;
            args.Configuration.TryGetValue("Flags", out flags);
            // The TryGetValue result is not checked, so the check box reflects whatever value the
            // call assigns to flags. Because the method is an iterator, nothing is read until the
            // caller enumerates the single item.
            bool isHtml = FlagUtility.IsFlagSet(flags, ActionFlags.CIC_DisplayHTML);

            yield return new ConfigReportSettingCheckBox(Meldanix.Localization.Strings.GetString("STR_RC_WF_CIC_DISPLAY_HTML"), isHtml);
        }
    }
}

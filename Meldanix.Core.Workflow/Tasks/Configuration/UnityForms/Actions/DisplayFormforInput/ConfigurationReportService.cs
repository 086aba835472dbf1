/*
 * Builds the report rows for the 'Display Form for Input' action straight from the stored "Flags"
 * word, without loading a Configuration object. It always lists the discard-and-continue and
 * discard-and-cancel checkboxes, in that order. A row for the cancel scope follows only when
 * discard-and-cancel is on.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayFormforInput
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// Gets the settings to generate a report for
        /// </summary>
        /// <param name="args">Configuration to generate the report for</param>
        public override IEnumerable<ConfigReportSetting> GetSettingItems(ConfigurationArgs args)
        {
            long flags;
            // Must match the key that Configuration writes. As in ReadOverride, the TryGetValue
            // result is not checked.
            args.Configuration.TryGetValue("Flags", out flags);

            bool discardAndContinue = FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.AllowDiscardAndContinue);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CONTINUE_EXEC"), discardAndContinue);

            bool discardAndCancel = FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.AllowDiscardAndCancel);
            yield return new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CANCEL_EXEC"), discardAndCancel);

            // The scope of a cancel only matters when cancel is allowed, so with discardAndCancel
            // off the CancelAllForms bit is not reported even if it is set.
            if (discardAndCancel)
            {
                // CancelAllForms picks the current-and-all-subsequent label; otherwise the
                // current-form-only label is used.
                yield return FlagUtility.IsFlagSet(flags, DisplayFormForInputActionFlags.CancelAllForms)
                    ? new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CANCEL_FORM_APPLIES_TO2"), Strings.GetString("STR_RC_CURRENT_AND_ALL_SUBSEQUENT"))
                    : new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_CANCEL_FORM_APPLIES_TO2"), Strings.GetString("STR_RC_WF_CURRENT_FORM_ONLY"));
            }
        }
    }
}

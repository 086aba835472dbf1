/*
 * Builds the report rows for the 'Display HTML Form (UnityForm)' action from the raw stored
 * configuration. It looks up the form type referenced under "UnityFormID" in the repository and
 * reports its name. It then reports one checkbox per flag bit: populate fields,
 * discard-and-continue, and discard-and-cancel, in that order.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.DisplayHTMLFormUnityForm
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
        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingsList = new List<ConfigReportSetting>();

            long flags;
            // The TryGetValue result is not checked; each checkbox reads its bit from whatever
            // value flags receives.
            args.Configuration.TryGetValue("Flags", out flags);

            Meldanix.Configuration.Repository.Items.RepositoryItem formType = await GetRepositoryItemFromConfigItemIDAsync(args, "UnityFormID");
            // The form type row appears even when the referenced item cannot be resolved; it then
            // shows an empty name instead of being left out.
            string formName = formType == null ? string.Empty : await formType.GetNameAsync();
            settingsList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM_TYPE"), formName));

            // Both discard options are listed as plain checkboxes; this action has no cancel-scope
            // row.
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_FILL_FORM_FIELDS_WITH_KW_AND_PROP_VALUES"), FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.PopulateFields)));
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CONTINUE_EXEC"), FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndContinue)));
            settingsList.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_DISCARD_AND_CANCEL_EXEC"), FlagUtility.IsFlagSet(flags, DisplayHTMLFormUnityFormActionFlags.AllowDiscardAndCancel)));

            return settingsList;
        }
    }
}

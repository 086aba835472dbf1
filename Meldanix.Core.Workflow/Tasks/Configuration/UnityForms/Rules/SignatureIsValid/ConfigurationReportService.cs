/*
 * Builds the report rows for the 'Signature is Valid' rule from a typed Configuration loaded out
 * of the raw settings. When all signatures are checked, it reports only that checkbox. Otherwise
 * it reports the form type and the field name that identify the single signature to check.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Rules.SignatureIsValid
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> settings = new List<ConfigReportSetting>();

            var config = new Configuration();
            config.ConvertFromStudioTaskConfiguration(TaskConfigurationSerializationContext.Instance, args.Configuration);

            // When all signatures are checked, the form and field settings are not reported, since
            // this branch adds only the one row.
            if (config.AllSignaturesValidFlag)
            {
                settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_UNITY_FORM_ALLSIGNATURESVALID"), config.AllSignaturesValidFlag));
            }
            else
            {
                var formType = await GetRepositoryItemFromConfigItemIDAsync(args, Configuration.FORMTYPEPROPERTYNAME);
                // Unlike the HTML form action's report, an unresolved form type is left out here
                // instead of being shown with an empty name.
                if (formType != null)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM_TYPE"), await formType.GetNameAsync()));
                }

                // Added even when the field ID is empty, so the row may show a blank value.
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FORM_FIELD_NAME"), config.FieldID));
            }

            return settings;
        }
    }
}

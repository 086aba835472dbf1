/*
 * Produces the report rows for copy-property, in this order: property name, form type name, form
 * field ID and copy direction. The form type row is added only when the stored form ID resolves to
 * a repository item. The direction row always appears, falling back to copy-from when the flag is
 * missing or false.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Localization;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.UnityForms.Actions.CopyProperty
{
	internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {

            var settingItems = new List<ConfigReportSetting>();

            args.Configuration.TryGetValue(Configuration.PROPERTYNAME, out string propertyName);
            // Added whether or not the lookup succeeded, so the row exists even with no name
            // configured.
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_PROPERTY_NAME"), propertyName));

            // A null result means the ID did not resolve, and the form type row is then skipped.
            var unityFormTypeRepositoryItem = await GetRepositoryItemFromConfigItemIDAsync(args, Configuration.FORMTYPEPROPERTYNAME);

            if (unityFormTypeRepositoryItem != null)
            {
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM_TYPE"), await unityFormTypeRepositoryItem.GetNameAsync()));
            }

            args.Configuration.TryGetValue(Configuration.FIELDIDPROPERTYNAME, out string unityFormFieldID);
            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_FORM_FIELD_NAME"), unityFormFieldID));

            // The flag is read as a string and parsed with Convert.ToBoolean. A missing key gives
            // the copy-from label, and a non-boolean string such as "yes" makes Convert.ToBoolean
            // throw a FormatException.
            if (args.Configuration.TryGetValue(Configuration.PROPERTYTOFIELDFLAGPROPERTYNAME, out string copyToField) && System.Convert.ToBoolean(copyToField))
            {
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_TYPE"), Strings.GetString("STR_COPY_TO_FORM_FIELD")));
            }
            else
            {
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_TYPE"), Strings.GetString("STR_COPY_FROM_FORM_FIELD")));
            }

            return settingItems;
        }
    }
}

/*
 * Builds the report rows for a task that sets a keyword from a property value. The rows are the
 * keyword type name, the property name, rows that depend on the stored style, and finally a
 * delete-if-empty checkbox. Every value is read straight from the configuration bag, and each
 * TryGetValue result is ignored. A missing key therefore yields whatever its out variable holds.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Core.Workflow.Common.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue;
using Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue;
using Strings = Meldanix.Localization.Strings;
using Meldanix.Workflow.Tasks;

using SetKeywordFromPropertyStyle = Meldanix.Workflow.Tasks.Actions.SetKeywordFromPropertyValue.TaskConfiguration.SetKeywordFromPropertyStyle;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetKeywordFromPropertyValue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var cfgItems = new List<ConfigReportSetting>();
            // The resolved KeywordType is kept because the AddAsNew branch needs it again to
            // decide whether to show the delete checkbox. An unresolved id is shown as an empty
            // name.
            var keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID");
            cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"),
                keywordType != null 
                ? await keywordType.GetDisplayNameAsync() 
                : string.Empty));

            args.Configuration.TryGetValue("PropertyName", out string propName);
            cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), propName));

            args.Configuration.TryGetValue("SetKeywordStyle", out long keywordStyle);
            // The style is stored as a long and cast to the enum. Any value other than AddAsNew or
            // ReplaceExistingValue matches no case, so no set-type row or follow-up rows are
            // added.
            switch ((SetKeywordFromPropertyStyle)keywordStyle)
            {
                case SetKeywordFromPropertyStyle.AddAsNew:
                    cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SET_TYPE"), Strings.GetString("STR_RC_WF_ADD_AS_NEW_KW_VALUE")));

                    // This checkbox appears only when the keyword type resolved and is not a
                    // system keyword type. With a null keyword type, the && stops before
                    // IsSystemKeywordType is read.
                    bool showDeleteExistingValues = keywordType != null && !keywordType.IsSystemKeywordType;
                    if (showDeleteExistingValues)
                    {
                        args.Configuration.TryGetValue("DeleteAllExistingValues", out bool delExistValuesOnPage);
                        cfgItems.Add(new ConfigReportSettingCheckBox(
                            Strings.GetString("STR_RC_WF_DELETE_ALL_EX_VALUES"), delExistValuesOnPage));
                    }

                    break;
                case SetKeywordFromPropertyStyle.ReplaceExistingValue:
                    cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_SET_TYPE"), Strings.GetString("STR_RC_WF_REPLACE_EXISTING_KEYWORD_VALUE")));

                    // The replace style shows exactly one source row: ExistingProperty when this
                    // flag is true, otherwise the constant value. The property row reuses the
                    // property-name label, so two rows then share that label.
                    args.Configuration.TryGetValue("UseExistingFromProperty", out bool useExistingFromProperty);
                    if (useExistingFromProperty)
                    {
                        args.Configuration.TryGetValue("ExistingProperty", out string existingPropertyValue);
                        cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PROPERTY_NAME"), existingPropertyValue));
                    }
                    else
                    {
                        args.Configuration.TryGetValue("ExistingConstValue", out string constVal);
                        cfgItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CONSTANT_VALUE"), constVal));
                    }
                    break;
            }

            // This row is appended after the switch, so it is reported for every style, including
            // unrecognised ones.
            args.Configuration.TryGetValue("DeleteKWIfPropertyIsEmpty", out bool delKWIfPropEmpty);
            cfgItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_DELETE_KW_IF_PROP_EMPTY"), delKWIfPropEmpty));

            return cfgItems;
        }
    }
}

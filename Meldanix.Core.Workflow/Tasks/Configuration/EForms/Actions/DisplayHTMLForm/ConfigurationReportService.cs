using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Localization;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.EForms.Actions.DisplayHTMLForm
{
/// <summary>
/// Builds the report rows for this action from the design tool configuration.
/// </summary>
internal class ConfigurationReportService : ConfigurationReportServiceBase
{
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
           : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(Meldanix.Common.Core.Workflow.Tasks.ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();
            // Becomes true only when UserFormID is present and equal to None. A missing UserFormID
            // leaves it false, so the report treats the action as a stored form with an empty name
            // and shows the add-fields checkbox.
            bool autoGenerateForm = false;
            // The concrete repository type is needed for the typed keyword type lookup inside the
            // field loop.
            var repository = (Meldanix.Configuration.Repository.Repository)args.Repository;

            long flags;
            // With no Flags entry, every checkbox is shown as unchecked.
            args.Configuration.TryGetValue("Flags", out flags);

            ItemID userForm;
            if (args.Configuration.TryGetValue("UserFormID", out userForm))
            {
                if (userForm == ItemID.None)
                {
                    autoGenerateForm = true;
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM"), Strings.GetString("STR_RC_WF_AUTO_GENERATE")));
                }
                else
                {
                    // The helper resolves the item from the same "UserFormID" key, so the ID read
                    // above is only used to tell None apart from a real form.
                    var formItem = await GetRepositoryItemFromConfigItemIDAsync(args, "UserFormID");
                    // If the form cannot be found, the name is left empty instead of failing the
                    // report.
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM"), formItem != null ? await formItem.GetDisplayNameAsync() : string.Empty));
                }
            }
            else
            {
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_FORM"), string.Empty));
            }

            if (autoGenerateForm)
            {
                var generalConfig = new ConfigReportSettingSection(Strings.GetString("STR_RC_AUTO_GENERATE_FORM_CONFIGURATION"));
                string instructions;
                // Export leaves out blank instructions, so a missing key leaves this null and the
                // row is shown with no value.
                args.Configuration.TryGetValue("Instructions", out instructions);

                generalConfig.Items.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_INSTRUCTIONS"), instructions));
                settingItems.Add(generalConfig);

                // Columns are name, type, read-only, required, rows and display name; each AddRow
                // below must supply six strings in this order.
                var resultConfig = new ConfigReportSettingTable(Strings.GetString("STR_KEYWORD_TYPES_PROPERTY_NAMES"), new[] { Strings.GetString("STR_OS_NAME"), Strings.GetString("STR_OS_TYPE"), Strings.GetString("STR_RC_READ_DASH_ONLY"), Strings.GetString("STR_REQUIRED"), Strings.GetString("STR_ROWS"), Strings.GetString("STR_RC_DISPLAY_NAME") });
                // With no field list, the table is still added, just without rows.
                if (args.Configuration.FormFieldsConfiguration != null)
                {
                    foreach (Meldanix.Common.Core.Configuration.FormField field in args.Configuration.FormFieldsConfiguration)
                    {
                        var strReadonlyVal = field.IsReadOnly ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO");
                        var strRequired = field.IsRequired ? Strings.GetString("STR_RC_YES") : Strings.GetString("STR_RC_NO");
                        // Fields without MultipleRows always show 1 row, whatever NumRows holds.
                        var strNumRows = (field.MultipleRows) ? field.NumRows.ToString() : "1";
                        var strDisplayName = field.DisplayName;
                        // Anything that is not a keyword is reported as a property, as
                        // GeneratePanelFields also writes it.
                        if (field.FieldType == FieldType.Keyword)
                        {
                            // A keyword type that is no longer present shows an empty name.
                            var keytype = await repository.TryGetRepositoryItemAsync<KeywordType>(field.KeyTypeItemID);
                            // The keyword type name comes from the repository, not from the field,
                            // so a renamed type shows its current name.
                            resultConfig.AddRow(new string[] { keytype != null ? await keytype.GetNameAsync() : string.Empty, Strings.GetString("STR_OS_KEYWORD"), strReadonlyVal, strRequired, strNumRows, strDisplayName });
                        }
                        else
                        {
                            resultConfig.AddRow(new string[] { field.PropertyName, Strings.GetString("STR_OS_PROPERTY"), strReadonlyVal, strRequired, strNumRows, strDisplayName });
                        }
                    }
                }
                settingItems.Add(resultConfig);
                // Shown as "hide cancel", so it takes the stored bit directly without inverting
                // it.
                settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_HIDE_CANCEL"), FlagUtility.IsFlagSet(flags, ActionFlags.DoNotAllowSave)));
            }

            settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_FILL_FIELDS_WITH_KW_AND_PROP_VALUES"), FlagUtility.IsFlagSet(flags, ActionFlags.AddSynchKeywords)));

            if (!autoGenerateForm)
            {
                // Add-fields applies only to stored forms, matching what WriteOverride saves.
                settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_ALLOW_ADD_KW_FIELDS"), FlagUtility.IsFlagSet(flags, ActionFlags.SuppressErrorOnNull)));
            }

            // Rows are returned in the order they were added, which is the order the report
            // displays them.
            return settingItems;
        }
    }
}

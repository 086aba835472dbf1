/*
 * Builds the configuration report rows for a Replace Keyword task in three parts: the keyword
 * type, the old value and the new value. The keyword type is resolved once and reused both to
 * localize the stored values and to decide whether currency-format rows appear. The old-value part
 * is either the delete-all checkbox, a property name or a literal value. The new-value part is a
 * system value, a property name or a literal value, in that order of precedence.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Localization;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.ReplaceKeyword
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, Meldanix.Workflow.Tasks.ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public async override Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settingItems = new List<ConfigReportSetting>();
            // Can be null when the key is unset or the item cannot be resolved. The keyword type
            // row is still added, with an empty value.
            var keywordType =                await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.KeywordType>(args, Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.KeywordTypeIDConfigurationKey);

            settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), keywordType == null ? string.Empty : await keywordType.GetDisplayNameAsync()));

            // The checkbox row is added only when the flag is true. When the flag is false or
            // missing, the old-value details are reported instead, with no checkbox row.
            args.Configuration.TryGetValue("DeleteAllExistingValues", out bool deleteAllExistingValues);
            if (deleteAllExistingValues)
                settingItems.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_DELETE_ALL_EX_VALUES"), deleteAllExistingValues));
            else
            {
                bool getOldValueFromProperty = false;
                // A missing key leaves the flag false, so the literal old value is reported.
                args.Configuration.TryGetValue("GetOldValueFromProperty", out getOldValueFromProperty);
                if (getOldValueFromProperty)
                {
                    args.Configuration.TryGetValue("OldValueProperty", out string oldValueProperty);
                    // The property name is inserted into a localized "from property" text. The
                    // same label is used for a new value taken from a property.
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", oldValueProperty)));
                }
                else
                {
                    // The currency format is fetched before the value so it can be used in
                    // localizing that value. It may be null.
                    var oldCurrencyFormat = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.CurrencyFormat>(args, Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.OldCurrencyFormatIDConfigurationKey);
                    
                    args.Configuration.TryGetValue("KeywordValue", out string oldKeywordValue);
                    // When the keyword type can localize the raw stored string, for instance with
                    // the currency format applied, the localized text replaces it. Otherwise, or
                    // when the keyword type is null, the raw value is shown.
                    if (keywordType != null && keywordType.TryGetLocalizedString(oldCurrencyFormat,oldKeywordValue, out string localizedString))
                        oldKeywordValue = localizedString;
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_OLD_KEYWORD"), oldKeywordValue));
                    // The currency format row appears only for currency keyword types.
                    if (keywordType != null && keywordType.DataType == Meldanix.Common.Core.Repository.KeywordDataType.Currency)
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CURRENCY_FORMAT"), oldCurrencyFormat == null ? string.Empty:await oldCurrencyFormat.GetDisplayNameAsync()));
                }
            }

            // Both new-value flags are read before branching. When both are true, the system value
            // wins and the property is not reported.
            args.Configuration.TryGetValue("UseSystemValue", out bool useSystemValue);
            bool getNewValueFromProperty = false;
            args.Configuration.TryGetValue("GetNewValueFromProperty", out getNewValueFromProperty);

            if (useSystemValue)
            {
                // A missing key leaves value at 0. Any value that matches none of the four cases
                // adds no new-keyword row.
                args.Configuration.TryGetValue("NewValueType", out long value);
                switch ((Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.ReplaceKeywordNewValueType)value)
                {
                    case Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.ReplaceKeywordNewValueType.CurrentDate:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NEW_KEYWORD"), Strings.GetString("STR_RC_WF_CURRENT_DATE_CAPD")));
                        break;
                    case Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.ReplaceKeywordNewValueType.CurrentUserID:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NEW_KEYWORD"), Strings.GetString("STR_CURRENT_USER_ID")));
                        break;
                    case Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.ReplaceKeywordNewValueType.CurrentUserName:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NEW_KEYWORD"), Strings.GetString("STR_CURRENT_USER_NAME")));
                        break;
                    case Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.ReplaceKeywordNewValueType.CurrentUserRealName:
                        settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NEW_KEYWORD"), Strings.GetString("STR_CURRENT_USER_REAL_NAME")));
                        break;
                }
            }
            else if (getNewValueFromProperty)
            {
                args.Configuration.TryGetValue("NewValueProperty", out string newValueProperty);
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_FROM_PROPERTY_PARAM", newValueProperty)));
            }
            else
            {
                // Mirrors the old-value literal path, but uses the new currency format key and the
                // new value key.
                var newCurrencyFormat = await GetRepositoryItemFromConfigItemIDAsync<Meldanix.Configuration.Repository.Items.CurrencyFormat>(args, Meldanix.Workflow.Tasks.Actions.ReplaceKeyword.TaskConfiguration.NewCurrencyFormatIDConfigurationKey);

                args.Configuration.TryGetValue("NewKeywordValue", out string newKeywordValue);
                if (keywordType != null && keywordType.TryGetLocalizedString(newCurrencyFormat, newKeywordValue, out string localizedString))
                    newKeywordValue = localizedString;
                settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_NEW_KEYWORD"), newKeywordValue));
                if (keywordType != null && keywordType.DataType == Meldanix.Common.Core.Repository.KeywordDataType.Currency)
                    settingItems.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_NEW_CURRENCY_FORMAT"), newCurrencyFormat == null?string.Empty:await newCurrencyFormat.GetDisplayNameAsync()));
            }
            return settingItems;
        }
    }
}

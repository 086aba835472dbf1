/*
 * Builds the configuration report rows for the add-keyword action. The keyword type row comes
 * first, followed by a currency format row only when the keyword type holds currency data. The
 * last row describes the new value, chosen by NewValueSource: a fixed value localized through the
 * keyword type, a placeholder for the current user's ID, name or full name, or a timestamp
 * placeholder.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.AddKeyword;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.AddKeyword
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        /// <summary>
        /// A missing or unresolved keyword type produces no type row, and any fixed value is then
        /// shown exactly as stored.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> resultList = new List<ConfigReportSetting>();

            // Resolves the ID stored under KeywordTypeID to a KeywordType. The result is null when
            // nothing is configured or found.
            KeywordType? keywordType = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordTypeID").ConfigureAwait(false);

            // Declared outside the type check so the Set branch can pass it to localization. It
            // stays null for non-currency keyword types.
            RepositoryItem? currencyFormat = null;
            if (keywordType != null)
            {
                resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORDTYPE"), await keywordType.GetDisplayNameAsync()));

                if (keywordType.DataType == KeywordDataType.Currency)
                {
                    // The currency format is looked up only for currency keywords, because only
                    // those need it to display the value.
                    currencyFormat = await GetRepositoryItemFromConfigItemIDAsync(args, "CurrencyFormatID").ConfigureAwait(false);
                    if (currencyFormat != null)
                    {
                        resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_CURRENCY_FORMAT"), await currencyFormat.GetDisplayNameAsync()));
                    }
                }
            }

            args.Configuration.TryGetValue("NewValueSource", out long newValueSource);
            // NewValueSource is stored as a long and cast to the add-type enum. A value matching
            // none of the cases adds no value row, so the report then ends after the type rows.
            switch (((Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.AddTypeEnum)newValueSource))
            {
                case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.AddTypeEnum.Set:
                    args.Configuration.TryGetValue("KeywordValue", out string? keywordValue);
                    // Converts the stored value text into its localized display form using the
                    // keyword type and, for currency, the format. If conversion fails, the raw
                    // stored string is shown instead.
                    if (keywordType != null && keywordType.TryGetLocalizedString(currencyFormat, keywordValue, out string localizedValue))
                    {
                        keywordValue = localizedValue;
                    }
                    resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), keywordValue));
                    break;
                case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.AddTypeEnum.System:
                    args.Configuration.TryGetValue("SystemValue", out long systemValue);
                    // SystemValue is also stored as a long. Only the user ID, user name and full
                    // name cases add a row, so any other value leaves the value row out.
                    switch (((Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.SystemValueEnum)systemValue))
                    {
                        case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.SystemValueEnum.UserID:
                            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_CURRENT_USER_ID")));
                            break;
                        case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.SystemValueEnum.UserName:
                            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_CURRENT_USER_NAME")));
                            break;
                        case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.SystemValueEnum.UserFullName:
                            resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_CURRENT_USER_REAL_NAME")));
                            break;
                    }
                    break;
                // Timestamp mode has no stored value, so the row shows only a localized
                // placeholder.
                case Meldanix.Workflow.Tasks.Actions.AddKeyword.TaskConfiguration.AddTypeEnum.Timestamp:
                    resultList.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_KEYWORD_VALUE"), Strings.GetString("STR_RC_TIMESTAMP")));
                    break;
            }

            return resultList;
        }
    }
}

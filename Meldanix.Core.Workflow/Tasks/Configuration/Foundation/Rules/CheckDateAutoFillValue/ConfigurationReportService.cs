/*
 * Produces the report rows for the date check that uses an autofill keyword set. Rows are added in
 * a fixed order: the keyword set and, when one is found, its first keyword type; the optional
 * secondary keyword type; the keyword type that holds date D1; one row for the D2 source; and then
 * the date relationship rows built by the base class. A keyword set or keyword type that cannot be
 * resolved gives an empty value instead of dropping its row.
 */
#region Using Directives

using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;
using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateAutoFillValue
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            List<ConfigReportSetting> result = new List<ConfigReportSetting>();

            long flags;
            args.Configuration.TryGetValue("Flags", out flags);

            KeywordSet autofill = await GetRepositoryItemFromConfigItemIDAsync<KeywordSet>(args, "KeySet");
            result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_AUTOFILL_KEY_SET"),
                autofill != null ? await autofill.GetDisplayNameAsync() : string.Empty));

            // The first-keyword-type row is added only when a keyword set was resolved, so the
            // report has one row fewer without a set.
            if (autofill != null)
            {
                // The set's first keyword type is reported as the one searched first. An empty set
                // gives an empty value.
                KeywordType primaryKeywordType = autofill.KeywordTypes.FirstOrDefault();
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FIRST_KEYWORD_TYPE_TO_SEARCH"),
                    primaryKeywordType != null ? await primaryKeywordType.GetDisplayNameAsync() : string.Empty));
            }

            Meldanix.Common.Core.Configuration.ItemID secondaryKeyType;
            args.Configuration.TryGetValue("SecondaryKeyType", out secondaryKeyType);
            // CreateAsync resolves the secondary keyword type ID against the repository. The other
            // rows go through the base class helper instead.
            result.Add(await ConfigReportSettingNameValuePair.CreateAsync(
                Meldanix.Localization.Strings.GetString("STR_RC_SECOND_KEYTYPE_OPTIONAL"), args.Repository, secondaryKeyType));

            // keywordD1 is kept in a variable because the constant-value branch below uses it to
            // format the constant.
            KeywordType keywordD1 = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "CheckedKeyType");
            result.Add(new ConfigReportSettingNameValuePair(
                       Strings.GetString("STR_RC_WF_KEYTYPE_TO_CHECK_DATE_D1"),
                       keywordD1 != null ? await keywordD1.GetDisplayNameAsync() : string.Empty));

            //Compare To Date
            bool compareToCurrentDate = false;
            bool compareToConstValue = false;
            bool compareToKeyword = false;

            args.Configuration.TryGetValue("CompareToCurrentDate", out compareToCurrentDate);
            args.Configuration.TryGetValue("CompareToConstValue", out compareToConstValue);
            args.Configuration.TryGetValue("CompareToKeyword", out compareToKeyword);

            // The flags are tested in the order current date, constant, keyword. Only the first
            // true flag produces a D2 row, and when none is true no D2 row is added.
            if (compareToCurrentDate)
            {
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"), Strings.GetString("STR_RC_WF_CURRENT_DATE_CAPD")));
            }
            else if (compareToConstValue)
            {
                string constKeywordValue;
                args.Configuration.TryGetValue("ConstDateValue", out constKeywordValue);

                // The D1 keyword type is passed with the stored constant string so that
                // GetLocalizedKeywordValue can render the constant for that keyword type.
                result.Add(new ConfigReportSettingNameValuePair(
                    Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                    this.GetLocalizedKeywordValue(keywordD1, null, constKeywordValue)));
            }
            else if (compareToKeyword)
            {
                KeywordType keywordD2 = await GetRepositoryItemFromConfigItemIDAsync<KeywordType>(args, "KeywordType");
                result.Add(new ConfigReportSettingNameValuePair(
                       Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                       keywordD2 != null ? await keywordD2.GetDisplayNameAsync() : string.Empty));
            }

            //Date relationship
            foreach (var item in GetConfigReportSettingForDateRelationship(args.Configuration, "ComparisonType", "Periods", "PeriodUnit"))
            {
                // The base class turns the ComparisonType, Periods and PeriodUnit settings into
                // relationship rows. The period key here is Periods, the same key this rule's
                // defaults write.
                result.Add(item);
            }

            return result;
        }
    }
}

/*
 * Produces the report rows for the date keyword check. A D1 row shows either the queue entry date
 * or the From keyword type. A D2 row shows the current date, a localized constant date or the To
 * keyword type, chosen by the first true flag. The base class then adds the comparison and period
 * rows. A D1 row is always added, but the D2 row is left out when no CompareTo flag is true.
 */
#region Using Directives

using System.Collections.Generic;
using System.Threading.Tasks;

using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.Tasks;

using Strings = Meldanix.Localization.Strings;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Rules.CheckDateKeyword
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

            //CompareFrom
            bool compareFromQueueDate = false;
            args.Configuration.TryGetValue("CompareFromQueueDate", out compareFromQueueDate);

            if (compareFromQueueDate)
            {
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D1"),
                    Strings.GetString("STR_RC_WF_QUEUE_ENTRY_VALUE")));
            }
            else
            {
                // The item is resolved as a plain RepositoryItem because only its display name is
                // used. An unresolved ID gives an empty value.
                RepositoryItem keyWord = await GetRepositoryItemFromConfigItemIDAsync(args, "FromKeywordTypeID");
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D1"),
                    keyWord != null ? await keyWord.GetDisplayNameAsync() : string.Empty));
            }

            //CompareTo
            bool compareToCurrentDate = false;
            bool compareToConstantValue = false;
            bool compareToKeyword = false;
            // The constant flag key here is CompareToConstantValue, not the CompareToConstValue
            // key that the autofill rule uses.
            args.Configuration.TryGetValue("CompareToCurrentDate", out compareToCurrentDate);
            args.Configuration.TryGetValue("CompareToConstantValue", out compareToConstantValue);
            args.Configuration.TryGetValue("CompareToKeyword", out compareToKeyword);

            if (compareToCurrentDate)
            {
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                    Strings.GetString("STR_RC_WF_CURRENT_DATE_CAPD")));
            }
            else if (compareToConstantValue)
            {
                string constDate;
                args.Configuration.TryGetValue("ToKeyValueChar", out constDate);

                // The stored ToKeyValueChar string is passed with the repository to
                // GetLocalizedDate, and the returned string is what the report shows.
                constDate = GetLocalizedDate(args.Repository, constDate);

                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"), constDate));
            }
            else if (compareToKeyword)
            {
                // The To keyword type has its own key, ToKeywordTypeID, separate from the
                // FromKeywordTypeID used for D1.
                RepositoryItem keyWord = await GetRepositoryItemFromConfigItemIDAsync(args, "ToKeywordTypeID");
                result.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_DATE_VALUE_D2"),
                    keyWord != null ? await keyWord.GetDisplayNameAsync() : string.Empty));
            }

            //Date relationship
            foreach (var item in GetConfigReportSettingForDateRelationship(args.Configuration, "ComparisonType", "Period", "PeriodUnit"))
            {
                // The period key is Period here, matching this rule's defaults and not the Periods
                // key of the autofill rule.
                result.Add(item);
            }

            return result;
        }
    }
}

/*
 * Builds the rows of the configuration report for an increment/decrement keyword action. It reads
 * the keyword type, the increment flag, the amount and, when enabled, the calendar settings from
 * the raw configuration. Each value becomes a labelled name/value or checkbox row, added in a
 * fixed order. The two calendar rows appear only when UseCalendar is true, so a report without
 * them has three rows.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.IncrementDecrementKeyword;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Config = Meldanix.Configuration.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.IncrementDecrementKeyword
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            // The stored KeywordTypeID is resolved through the base class. When it resolves to
            // nothing, the row is still added with an empty value, so the keyword type row is
            // never dropped from the report.
            var keywordTypeItem = await GetRepositoryItemFromConfigItemIDAsync(args, "KeywordTypeID");
            settings.Add(new ConfigReportSettingNameValuePair(
                Meldanix.Localization.Strings.GetString("STR_RC_KEYWORDTYPE"),
                keywordTypeItem == null ? string.Empty : await keywordTypeItem.GetDisplayNameAsync()));

            // The boolean result of TryGetValue is ignored, so whatever value it leaves in
            // increment is reported, including when the key is absent.
            args.Configuration.TryGetValue("Increment", out bool increment);
            settings.Add(new ConfigReportSettingCheckBox(
                                    Meldanix.Localization.Strings.GetString("STR_RC_INCREMENT"),
                                    increment));

            // The amount is shown as the plain long text; for example, a stored 5 prints as "5".
            args.Configuration.TryGetValue("Amount", out long amount);
            settings.Add(new ConfigReportSettingNameValuePair(
                                    Meldanix.Localization.Strings.GetString("STR_RC_AMOUNT"),
                                    amount.ToString()));

            // This variable holds the UseCalendar flag. The false initializer is replaced by the
            // out value, and the branch below reads only that value.
            var processCompletedOnWeekends = false;
            args.Configuration.TryGetValue("UseCalendar", out processCompletedOnWeekends);
            if (processCompletedOnWeekends)
            {
                // The checkbox is added only inside this branch, so it always shows true when it
                // appears at all.
                settings.Add(new Config.ConfigReport.ConfigReportSettingCheckBox(
                                        Meldanix.Localization.Strings.GetString("STR_OS_COUNT_ONLY_BUSDAYS_USING_CALENDAR"),
                                        processCompletedOnWeekends));

                // CalendarID is looked up only when the calendar is in use. As with the keyword
                // type, an unresolved ID yields an empty value.
                var calendarItem = await GetRepositoryItemFromConfigItemIDAsync(args, "CalendarID");
                settings.Add(new Config.ConfigReport.ConfigReportSettingNameValuePair(
                                        Meldanix.Localization.Strings.GetString("STR_RC_CALENDAR"),
                                        calendarItem == null ? string.Empty : await calendarItem.GetDisplayNameAsync()));
            }

            return settings;
        }
    }
}

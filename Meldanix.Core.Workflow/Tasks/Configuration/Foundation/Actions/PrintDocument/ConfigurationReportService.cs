/*
 * Builds the rows of the configuration report for the print document action from its raw
 * configuration values. GetSettingItemsAsync adds a print queue row and a print format row only
 * when those keys are present. Nonzero item IDs are resolved through the repository to their
 * names. It then adds three check boxes decoded from the Flags bit mask, and finally start and end
 * page rows when specific pages are printed. The rows appear in the returned list in the order of
 * these steps.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.Tasks.Actions.PrintDocument;
using System.Collections.Generic;
using System.Threading.Tasks;

using FlagUtility = Meldanix.Common.FlagUtility;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintDocument
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService)
            : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            long flags;
            // The TryGetValue result is ignored; all three check boxes below are derived from this
            // one value.
            args.Configuration.TryGetValue("Flags", out flags);

            ItemID id;
            if (args.Configuration.TryGetValue("PrintQueue", out id))
            {
                // Database ID 0 is shown with the localized default label and needs no repository
                // lookup.
                if(id.DatabaseID == 0)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTQUEUE"), Strings.GetString("STR_BRACKET_DEFAULT_BRACKET")));
                }
                else
                {
                    // The lookup goes by the configuration key rather than by id. An item that
                    // cannot be found still gets a row, with an empty name.
                    RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, "PrintQueue");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTQUEUE"), item == null ? string.Empty : await item.GetNameAsync()));
                }
            }

            // id is reused here and now holds the PrintFormat value.
            if (args.Configuration.TryGetValue("PrintFormat", out id))
            {
                // The print format is compared with ItemID.None, while the queue above is tested
                // by DatabaseID == 0.
                if(id == ItemID.None)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTFORMAT"), Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
                }
                else
                {
                    RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, "PrintFormat");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTFORMAT"), item == null ? string.Empty : await item.GetNameAsync()));
                }
            }

            // This flag is stored inverted, so a set DoNotShowPrintDialog bit appears as an
            // unchecked box. With flags equal to 0, the dialog box shows as checked and the other
            // two as unchecked.
            bool showPrintDialog = !FlagUtility.IsFlagSet(flags, ActionFlags.DoNotShowPrintDialog);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_SHOW_PRINT_DLG"), showPrintDialog));

            // Unlike the dialog flag, a set bit here maps directly to a checked box.
            bool alwaysPrintFirstRevision = FlagUtility.IsFlagSet(flags, ActionFlags.AlwaysPrintFirstRevision);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_PRINT_FIRST_REVISION"), alwaysPrintFirstRevision));

            bool printSpecificPages = FlagUtility.IsFlagSet(flags, ActionFlags.PrintSpecificPages);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_PRINT_SPECIFIC_PAGES"), printSpecificPages));

            // The page rows appear only when the PrintSpecificPages bit is set. The bounds are
            // read as strings and shown as stored, with no range check in the report.
            if(printSpecificPages)
            {
                string pageRangeStart;
                args.Configuration.TryGetValue("PageRangeStart", out pageRangeStart);
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_START_PAGE"), pageRangeStart));

                string pageRangeEnd;
                args.Configuration.TryGetValue("PageRangeEnd", out pageRangeEnd);
                settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_WF_END_PAGE"), pageRangeEnd));
            }

            return settings;
        }
    }
}

/*
 * Builds the configuration report rows for a print-batch action: folder type, print queue, print
 * format, then three check boxes. Two boxes are read from bits of the stored Flags value, and the
 * third from the separate IncludeThisDocument setting. Repository-backed settings are resolved by
 * key through the base class and shown by item name, with an empty value when the item cannot be
 * found. The queue and format rows appear only when their keys exist.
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
using Meldanix.Workflow.Tasks.Actions.PrintBatch;
using System.Collections.Generic;
using System.Threading.Tasks;

using FlagUtility = Meldanix.Common.FlagUtility;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.PrintBatch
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
            // When the key is missing, flags stays zero, so the dialog box reads as shown and
            // first-revision printing reads as off.
            args.Configuration.TryGetValue("Flags", out flags);

            RepositoryItem folderType = await GetRepositoryItemFromConfigItemIDAsync(args, "FolderType");
            // If the folder type can't be found, or isn't set, the row still appears with an empty
            // value.
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_FOLDERTYPE"), folderType == null ? string.Empty : await folderType.GetNameAsync()));

            // The same id variable is reused for the queue and then the format; each TryGetValue
            // overwrites it.
            ItemID id;
            // If the key is absent, no print queue row is added at all.
            if (args.Configuration.TryGetValue("PrintQueue", out id))
            {
                // DatabaseID 0 is the default queue set by SetDefaultConfiguration, shown as
                // "default" without a lookup.
                if (id.DatabaseID == 0)
                {
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTQUEUE"), Strings.GetString("STR_BRACKET_DEFAULT_BRACKET")));
                }
                else
                {
                    // The item is looked up again by key rather than from id, and a queue that no
                    // longer resolves shows an empty name.
                    RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, "PrintQueue");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTQUEUE"), item == null ? string.Empty : await item.GetNameAsync()));
                }
            }

            // As with the queue, the format row is added only when the key exists.
            if (args.Configuration.TryGetValue("PrintFormat", out id))
            {
                // The whole ItemID is compared with ItemID.None, not only its DatabaseID.
                if (id == ItemID.None)
                {
                    // A format equal to ItemID.None shows a localized "none" label instead of an
                    // empty value.
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTFORMAT"), Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
                }
                else
                {
                    RepositoryItem item = await GetRepositoryItemFromConfigItemIDAsync(args, "PrintFormat");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTFORMAT"), item == null ? string.Empty : await item.GetNameAsync()));
                }
            }

            // Flags holds "do not show", so the value is negated for the "show dialog" box.
            bool showPrintDialog = !FlagUtility.IsFlagSet(flags, ActionFlags.DoNotShowPrintDialog);
            // The three check boxes are always added, whatever is stored.
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_SHOW_PRINT_DLG"), showPrintDialog));

            // This box reads its bit directly, so it is checked exactly when
            // AlwaysPrintFirstRevision is set in flags.
            bool alwaysPrintFirstRevision = FlagUtility.IsFlagSet(flags, ActionFlags.AlwaysPrintFirstRevision);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_WF_PRINT_FIRST_REVISION"), alwaysPrintFirstRevision));

            bool includeThisDocument;
            // If the key is missing, the box shows as unchecked.
            args.Configuration.TryGetValue("IncludeThisDocument", out includeThisDocument);
            settings.Add(new ConfigReportSettingCheckBox(Strings.GetString("STR_RC_INCLUDE_CURRENT_DOCUMENT_IN_BATCH"), includeThisDocument));

            return settings;
        }
    }
}

/*
 * Builds the RenderStatement report rows. Print queue and statement type are always listed, and
 * the distribution rows depend on DistributionProcessID. Items that cannot be resolved show as
 * empty strings rather than being dropped, so the number of rows depends only on which settings
 * exist.
 */
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

#nullable disable

namespace Meldanix.Core.Workflow.Tasks.Configuration.ImageStatements.Actions.RenderStatement
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService(ConfigurationModule module, ITaskTypeService taskTypeService) : base(module, taskTypeService)
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync(ConfigurationArgs args)
        {
            var settings = new List<ConfigReportSetting>();

            var item = await GetRepositoryItemFromConfigItemIDAsync(args, "PrintQueue");
            // A null item yields string.Empty, so this row is present even when PrintQueue is
            // unset.
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_RC_PRINTQUEUE"), item == null ? string.Empty : await item.GetNameAsync()));

            item = await GetRepositoryItemFromConfigItemIDAsync(args, "StatementTypeID");
            settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_STATEMENTTYPE"), item == null ? string.Empty : await item.GetNameAsync()));

            // When there is no DistributionProcessID setting at all, neither distribution row is
            // added.
            if (args.Configuration.TryGetValue("DistributionProcessID", out Meldanix.Common.Core.Configuration.ItemID distributionID))
            {
                // A DatabaseID of 0 is shown with the localized none label, and the distribution
                // print queue row is then skipped.
                if (distributionID.DatabaseID == 0)
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DISTRIBUTIONPROCESS"), Strings.GetString("STR_RC_WVC_NONE_ANGLE")));
                else
                {
                    // For example, a process with a nonzero DatabaseID that no longer resolves
                    // still adds two rows, both with empty values.
                    item = await GetRepositoryItemFromConfigItemIDAsync(args, "DistributionProcessID");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DISTRIBUTIONPROCESS"), item == null ? string.Empty : await item.GetNameAsync()));

                    item = await GetRepositoryItemFromConfigItemIDAsync(args, "DistributionPrintQueue");
                    settings.Add(new ConfigReportSettingNameValuePair(Strings.GetString("STR_DISTRIBUTIONPRINTQUEUE"), item == null ? string.Empty : await item.GetNameAsync()));
                }

            }

            // The rows come back in a fixed order: print queue, statement type, then any
            // distribution rows.
            return settings;
        }
    }


}

/*
 * Builds the report for the document-assigned-to-reading-group rule as a single row. The row is
 * labelled with the reading group string and holds the group's display name, or an empty string
 * when the "ReadingGroup" key does not resolve to a repository item.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Rules.DocumentAssignedToReadingGroup
{
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService ) {}

        /// <summary>
        /// Provides the items that will display in the configuration report for the task type.
        /// </summary>
        /// <param name="args">Context specific data.</param>
        /// <returns>The items the configuration report will contain.</returns>
        public override async Task<IEnumerable<ConfigReportSetting? >?>
            GetSettingItemsAsync( ConfigurationArgs args )
        {
            var displayList = new List<ConfigReportSetting?>();

            // The "ReadingGroup" key is the one seeded by
            // ConfigurationService.SetDefaultConfiguration.
            var readingGroupRepoItem = await GetRepositoryItemFromConfigItemIDAsync( args,
                "ReadingGroup" );

            // This uses GetDisplayNameAsync, whereas the action reports use GetNameAsync.
            displayList.Add(
                new ConfigReportSettingNameValuePair(
                    Strings.GetString( "STR_RC_READINGGROUP" ),
                    readingGroupRepoItem is not null ? await readingGroupRepoItem.GetDisplayNameAsync() : string.Empty ) );


            return displayList;
        }
    }
}

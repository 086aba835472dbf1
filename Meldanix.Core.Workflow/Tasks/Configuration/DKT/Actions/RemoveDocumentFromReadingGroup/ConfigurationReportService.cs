/*
 * Builds the report rows for the remove action. When the OnlyRG bit is set in "Flags", the first
 * row shows the configured reading group's name; otherwise it shows the "all reading groups" text.
 * An include-all-revisions checkbox always follows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Flags;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using FlagUtility = Meldanix.Common.FlagUtility;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.RemoveDocumentFromReadingGroup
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

            args.Configuration.TryGetValue(
                "Flags",
                out long flags );

            // With OnlyRG set, a reading group that does not resolve still produces the row, with
            // an empty string as its value.
            if( FlagUtility.IsFlagSet( flags, RemoveDocFromRGFlags.OnlyRG ) )
            {
                var readingGroupRepoItem = await GetRepositoryItemFromConfigItemIDAsync( args,
                    "ReadingGroup" );


                displayList.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_REMOVE_FROM" ),
                        readingGroupRepoItem is null ? string.Empty : await readingGroupRepoItem?.GetNameAsync() ) );
            }
            else
            {
                displayList.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_REMOVE_FROM" ),
                        Strings.GetString( "STR_ALL_READING_GROUPS" ) ) );
            }

            // The checkbox reflects the IncludeAllRevisions bit and is added in both branches.
            displayList.Add(
                new ConfigReportSettingCheckBox(
                    Strings.GetString( "STR_RC_REMOVE_ALL_REVISIONS" ),
                    FlagUtility.IsFlagSet( flags, RemoveDocFromRGFlags.IncludeAllRevisions ) ) );

            return displayList;
        }
    }
}

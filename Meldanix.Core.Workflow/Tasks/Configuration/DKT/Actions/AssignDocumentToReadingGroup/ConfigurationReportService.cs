/*
 * Builds the configuration report rows for the assign action from its studio configuration. The
 * UseGroup bit of the "Flags" value picks the mode. In "Select Reading Group" mode, the rows add
 * the reading group name, the Important checkbox and the approval group names, but only when the
 * reading group resolves to a repository item. Otherwise the mode is "Create New Assignment". In
 * both modes the use-existing-settings checkbox is added last.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Localization;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Tasks;
using FlagUtility = Meldanix.Common.FlagUtility;

namespace Meldanix.Core.Workflow.Tasks.Configuration.DKT.Actions.AssignDocumentToReadingGroup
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
        public override async Task<IEnumerable<ConfigReportSetting?>?>
            GetSettingItemsAsync( ConfigurationArgs args )
        {
            var displayList = new List<ConfigReportSetting?>();

            // These are the same bits that Configuration packs into the "Flags" key: UseGroup,
            // Important and UsePrevRevision.
            long flags = 0;

            args.Configuration.TryGetValue(
                "Flags",
                out flags );

            if( FlagUtility.IsFlagSet( flags, ActionFlags.UseGroup ) )
            {
                displayList.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_RC_TYPE" ),
                        "Select Reading Group" ) );

                // When the reading group key does not resolve to a repository item, the name, the
                // Important checkbox and the approval groups are all left out. The report then
                // shows only the type row and the final checkbox.
                var readingGroupRepoItem = await GetRepositoryItemFromConfigItemIDAsync( args,
                    "ReadingGroupID" );
                if( readingGroupRepoItem is not null )
                {
                    displayList.Add(
                        new ConfigReportSettingNameValuePair(
                            Strings.GetString( "STR_RC_READINGGROUP" ),
                            await readingGroupRepoItem.GetNameAsync() ) );

                    // The Important flag is shown under the mark-as-reference label.
                    displayList.Add(
                        new ConfigReportSettingCheckBox(
                            Strings.GetString( "STR_RC_WF_MARK_AS_REFERENCE" ),
                            FlagUtility.IsFlagSet( flags, ActionFlags.Important ) ) );


                    // Approval groups are looked up in fixed order, first then second. Any group
                    // that does not resolve is skipped, so the list holds zero, one or two items.
                    var approvalGroupRepoItems = new List<RepositoryItem>();
                    foreach( string approvalGroupKeyName in
                        new[] { "FirstApprovalGroupID", "SecondApprovalGroupID" } )
                    {
                        var approvalGroupRepoItem = await GetRepositoryItemFromConfigItemIDAsync( args,
                            approvalGroupKeyName );
                        if( approvalGroupRepoItem is not null )
                        {
                            approvalGroupRepoItems.Add( approvalGroupRepoItem );
                        }
                    }

                    // The list row is added only when at least one approval group resolved. With
                    // none, no approval row appears at all.
                    if( approvalGroupRepoItems.Any() )
                    {
                        displayList.Add(
                            new ConfigReportSettingList(
                                Strings.GetString( "STR_RC_APPROVALGROUPS" ),
                                await approvalGroupRepoItems.SelectAsync(
                                    async o => await o.GetNameAsync() ) ) );
                    }
                }
            }
            else
            {
                displayList.Add(
                    new ConfigReportSettingNameValuePair(
                        Strings.GetString( "STR_RC_TYPE" ),
                        "Create New Assignment" ) );
            }

            // This row is added after either branch, so it is always the last row of the report.
            displayList.Add(
                new ConfigReportSettingCheckBox(
                    Strings.GetString( "STR_RC_WF_NEW_REVISION_USE_EX_SETTINGS" ),
                    FlagUtility.IsFlagSet( flags, ActionFlags.UsePrevRevision ) ) );


            return displayList;
        }
    }
}

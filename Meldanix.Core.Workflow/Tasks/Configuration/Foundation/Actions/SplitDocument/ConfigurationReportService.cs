/*
 * Turns the SplitDocument action's FlagsProperty bit mask into configuration-report rows. The
 * file-format row comes first. Next come the splitting-style rows, chosen by ByPageNumber or else
 * BreakPerPage. Three checkboxes follow for every configuration. Keyword-inheritance rows appear
 * only in the per-page style, and when CustomKeywordFlow is set they list the selected keyword
 * types read from the repository.
 */
#region Using Directives

using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Configuration.Repository.ConfigReport;
using Meldanix.Core.Workflow.Common.Flags;
using Meldanix.Workflow.Tasks;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SplitDocument
{
    class ConfigurationReportService : ConfigurationReportServiceBase
    {
        #region public

        #region constructor

        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }
        #endregion

        #endregion

        #region protected

        /// <summary>
        /// Row counts by case: ByPageNumber gives seven rows; BreakPerPage with InheritKeywordTypes
        /// gives six; BreakPerPage alone gives five; neither style flag gives four.
        /// </summary>
        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var settings = new List<ConfigReportSetting>();
            long flags;
            // Every row below is derived from this single value.
            args.Configuration.TryGetValue( "FlagsProperty", out flags );
            string settingText;
            // The format is binary: with AsPdf set the row reads PDF, and any other value reads
            // image.
            if( FlagUtility.IsFlagSet( flags, SplitDocFlags.AsPdf ) )
            {
                settingText = Meldanix.Localization.Strings.GetString( "STR_RC_PDF" );
            }
            else
            {
                settingText = Meldanix.Localization.Strings.GetString( "STR_IMAGE" );
            }

            settings.Add( new ConfigReportSettingNameValuePair(
                Meldanix.Localization.Strings.GetString( "STR_RC_FILEFORMAT" ),
                settingText ) );

            // ByPageNumber is tested first, so when it and BreakPerPage are both set only the
            // page-selection rows are written.
            if( FlagUtility.IsFlagSet( flags, SplitDocFlags.ByPageNumber ) )
            {
                settings.Add( new ConfigReportSettingNameValuePair(
                    Meldanix.Localization.Strings.GetString( "STR_RC_SPLITTING_STLYE" ),
                    Meldanix.Localization.Strings.GetString( "STR_RC_CREATE_DOCUMENT_FROM_SELECTED_PAGES" ) ) );

                // The keywording-dialog and delete-copied-pages checkboxes appear only in the
                // page-selection style.
                settings.Add( new ConfigReportSettingCheckBox(
                    Meldanix.Localization.Strings.GetString( "STR_RC_ALLOW_MODIFY_KEYWORDS" ),
                    FlagUtility.IsFlagSet( flags, SplitDocFlags.DisplayKeywordingDlg ) ) );

                settings.Add( new ConfigReportSettingCheckBox(
                    Meldanix.Localization.Strings.GetString( "STR_RC_WF_DEL_COPIED_PAGES_BY_DEF" ),
                    FlagUtility.IsFlagSet( flags, SplitDocFlags.DeleteCopiedPages ) ) );

            }
            else if( FlagUtility.IsFlagSet( flags, SplitDocFlags.BreakPerPage ) )
            {
                // Per-page style. When neither style flag is set, no style row is written and the
                // report goes straight to the common checkboxes.
                settings.Add( new ConfigReportSettingNameValuePair(
                    Meldanix.Localization.Strings.GetString( "STR_RC_SPLITTING_STLYE" ),
                    Meldanix.Localization.Strings.GetString( "STR_RC_BREAK_DOCUMENT_ON_EACH_PAGE" ) ) );

                // Inheritance is reported only when InheritKeywordTypes is set. CustomKeywordFlow
                // then decides between listing the chosen types and showing the localized word for
                // all.
                if( FlagUtility.IsFlagSet( flags, SplitDocFlags.InheritKeywordTypes ) )
                {
                    if( FlagUtility.IsFlagSet( flags, SplitDocFlags.CustomKeywordFlow ) )
                    {
                        // Resolves the stored item IDs to repository items, then awaits each
                        // display name to fill the list row. This is the same combination
                        // ValidationService requires a non-empty selection for.
                        var kwTypes = await GetRepositoryItemsFromConfigItemIDAsync( args, "InheritSelectedKeywordTypes" );
                        settings.Add( new ConfigReportSettingList(
                            Meldanix.Localization.Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
                            await kwTypes.SelectAsync( async o => await o.GetDisplayNameAsync() ) ) );
                    }
                    else
                    {
                        settings.Add( new ConfigReportSettingNameValuePair(
                            Meldanix.Localization.Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
                            Meldanix.Localization.Strings.GetString( "STR_RC_ALL" ) ) );
                    }
                }
            }
            // From here the three checkboxes are appended for every flag combination, each showing
            // whether its flag is set.
            settings.Add( new ConfigReportSettingCheckBox(
                Meldanix.Localization.Strings.GetString( "STR_RC_WF_FILL_DOCHANDLE_KEYWORDS" ),
                FlagUtility.IsFlagSet( flags, SplitDocFlags.FillDocHandleKeys ) ) );

            settings.Add( new ConfigReportSettingCheckBox(
                Meldanix.Localization.Strings.GetString( "STR_RC_INHERIT_NOTES" ),
                FlagUtility.IsFlagSet( flags, SplitDocFlags.InheritNotes ) ) );

            settings.Add( new ConfigReportSettingCheckBox(
                Meldanix.Localization.Strings.GetString( "STR_RC_INITIATE_WORKFLOW_ON_NEW_DOCUMENTS" ),
                FlagUtility.IsFlagSet( flags, SplitDocFlags.InitiateWorkflow ) ) );
            
            return settings;
        }
        #endregion
    }
}

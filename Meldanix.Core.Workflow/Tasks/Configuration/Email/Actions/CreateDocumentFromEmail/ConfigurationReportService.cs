/*
 * Builds the report rows for the create-document-from-email action from its stored configuration.
 * A file format row comes first when the stored value is a defined EmailTargetFileFormat. The next
 * row says whether the result is a new document or a rendition of the active document. Only the
 * new-document branch adds the document type, the inherited keywords, and checkboxes for notes and
 * the document handle. Boolean keys are read without checking TryGetValue's result, so the bool
 * left in the out variable decides each branch.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Email;
using Meldanix.Common.Core.OnBaseStudio;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.ConfigReport;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Workflow.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Configuration.Repository.ConfigReport;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail {
    internal class ConfigurationReportService : ConfigurationReportServiceBase
    {
        public ConfigurationReportService( ConfigurationModule module, ITaskTypeService taskTypeService )
            : base( module, taskTypeService )
        {
        }

        public override async Task<IEnumerable<ConfigReportSetting>> GetSettingItemsAsync( ConfigurationArgs args )
        {
            var items = new List<ConfigReportSetting>();
            // The format is stored as a long and is cast to EmailTargetFileFormat only after
            // Enum.IsDefined accepts it; otherwise no format row is added.
            long fileFormat;
            if( args.Configuration.TryGetValue( "EmailTargetFileFormat", out fileFormat ) ) {
                Type type = typeof( EmailTargetFileFormat );
                if( Enum.IsDefined( type, fileFormat ) ) {
                    var convert = new SimpleEnumToStringConverter( type );
                    items.Add( new ConfigReportSettingNameValuePair(
                        Localization.Strings.GetString( "STR_RC_FILEFORMAT" ),
                        convert.GetDisplayString( ( EmailTargetFileFormat )fileFormat ) ) );
                }
            }
            bool saveAsNewDocument;
            args.Configuration.TryGetValue( "SaveAsNewDocument", out saveAsNewDocument );
            if( saveAsNewDocument ) {
                items.Add( new ConfigReportSettingNameValuePair(
                    Localization.Strings.GetString( "STR_CREATE_AS" ),
                    Localization.Strings.GetString( "STR_NEW_DOCUMENT" ) ) );

                // This row is added even when the lookup returns null, in which case it shows an
                // empty string, so the document type line is always present in this branch.
                RepositoryItem docType = await GetRepositoryItemFromConfigItemIDAsync( args, "DocTypeID" );
                items.Add( new ConfigReportSettingNameValuePair(
                    Localization.Strings.GetString( "STR_RC_DOCUMENTTYPE" ),
                    ( docType == null ) ? string.Empty : await docType.GetNameAsync() ) );

                bool inheritKeywords;
                args.Configuration.TryGetValue( "InheritKeywords", out inheritKeywords );
                if( inheritKeywords ) {
                    bool inheritAllKeywords;
                    args.Configuration.TryGetValue( "InheritAllKeywords", out inheritAllKeywords );
                    // When all keywords are inherited, the row shows the "all" text. Otherwise
                    // each selected keyword type name is resolved and listed, and an empty
                    // selection adds no row.
                    if( inheritAllKeywords ) {
                        items.Add( new ConfigReportSettingNameValuePair(
                            Localization.Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
                            Localization.Strings.GetString( "STR_RC_ALL" ) ) );
                    } else {
                        // For example, with InheritKeywords true, InheritAllKeywords false and two
                        // stored keyword types, one list row holds both names and sits between the
                        // document type row and the notes checkbox.
                        RepositoryItem[] kts = await GetRepositoryItemsFromConfigItemIDAsync( args, "SelectedKeywordTypes" );
                        if( kts.Length > 0 ) {
                            items.Add( new ConfigReportSettingList(
                                Localization.Strings.GetString( "STR_RC_WF_INHERIT_KEYWORDS" ),
                                await kts.SelectAsync( o => o.GetNameAsync() ) ) );
                        }
                    }
                }

                bool inheritNotes;
                args.Configuration.TryGetValue( "InheritNotes", out inheritNotes );
                // In the new-document branch, the notes and document-handle checkboxes are always
                // added, whether they are checked or not.
                items.Add( new ConfigReportSettingCheckBox(
                    Localization.Strings.GetString( "STR_RC_INHERIT_NOTES" ), inheritNotes ) );

                bool fillDochandle;
                args.Configuration.TryGetValue( "FillDocumentHandle", out fillDochandle );
                items.Add( new ConfigReportSettingCheckBox(
                    Localization.Strings.GetString( "STR_RC_WF_FILL_DOCHANDLE_KEYWORDS" ), fillDochandle ) );
            } else {
                // When the action is not saving as a new document, only this creation-mode row
                // follows the format row.
                items.Add( new ConfigReportSettingNameValuePair(
                    Localization.Strings.GetString( "STR_CREATE_AS" ),
                    Localization.Strings.GetString( "STR_RENDITION_OF_ACTIVE_DOC" ) ) );
            }
            return items;
        }
    }
}

/*
 * Validates the create-document-from-email configuration and adds every issue it finds to one
 * result, so several can be reported together. The file format key must exist. When
 * SaveAsNewDocument is set, a document type with a non-zero DatabaseID is required. When keywords
 * are inherited but not all of them, at least one keyword type must be selected. The work is
 * synchronous and returns a completed task without consulting the cancellation token.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentFromEmail {

    /// <summary>
    /// Validates the task's configuration rules
    /// </summary>
    internal class ValidationService : ValidationServiceBase
    {
        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }

        #region ValidationServiceBase
        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation )
        {
            IValidationResult result = Create<IValidationResult>();
            // Only the key's presence is checked, not its value. The default configuration stores
            // no format, so a new action fails this check until a format is chosen.
            if( !args.Configuration.ContainsKey( "EmailTargetFileFormat" ) ) {
                result.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                        Localization.Strings.GetString( "STR_EML_FILE_FORMAT_NOT_CONFIGURED" ),
                        ValidationIssueSeverity.Error,
                        "EmailTargetFileFormat" );
            }

            bool saveAsNewDocument;
            // The result of TryGetValue is ignored, so the bool left in the out variable decides
            // whether the document checks run.
            args.Configuration.TryGetValue( "SaveAsNewDocument", out saveAsNewDocument );
            if( saveAsNewDocument ) {
                ItemID docTypeID;
                // A missing key and a DatabaseID of 0 both raise this error, which is reported
                // against the DocTypeID setting.
                if( !args.Configuration.TryGetValue( "DocTypeID", out docTypeID ) ||
                    docTypeID.DatabaseID == 0 ) {

                    result.AddIssue( Meldanix.Configuration.Repository.ValidationCategories.TaskConfigurationIssue,
                        Localization.Strings.GetString( "STR_RC_WF_NO_DOCUMENT_TYPE" ),
                        ValidationIssueSeverity.Error,
                        "DocTypeID" );
                }

                bool inheritKeywords;
                args.Configuration.TryGetValue( "InheritKeywords", out inheritKeywords );
                if( inheritKeywords ) {
                    bool inheritAllKeywords;
                    args.Configuration.TryGetValue( "InheritAllKeywords", out inheritAllKeywords );
                    // For example, InheritKeywords true, InheritAllKeywords false and an empty
                    // SelectedKeywordTypes array add NoKeywordTypesSelectedIssue; with the default
                    // InheritAllKeywords of true, this check is skipped.
                    if( !inheritAllKeywords ) {
                        ItemID[] keywordTypes;
                        if( !args.Configuration.TryGetValue( "SelectedKeywordTypes", out keywordTypes ) ||
                            keywordTypes.Length == 0 ) {

                            result.AddIssue( new ValidationIssues.NoKeywordTypesSelectedIssue( "SelectedKeywordTypes" ) );
                        }
                    }
                }
            }
            return Task.FromResult( result );
        }
        #endregion
    }
}

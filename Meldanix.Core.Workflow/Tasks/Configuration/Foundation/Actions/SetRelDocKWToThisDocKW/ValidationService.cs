/*
 * Validates a keyword-setting action's configuration in one of two modes chosen by IsKwtFromProp.
 * When the flag is false or absent, KeywordType must be present with a nonzero DatabaseID. When it
 * is true, KwtPropertyName must be non-blank instead. Issues collect in one result, which is
 * returned as an already completed task.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Strings = Meldanix.Localization.Strings;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetRelDocKWToThisDocKW {
    internal class ValidationService : ValidationServiceBase {

        #region Constructors...

        public ValidationService( ConfigurationModule module ) : base(module) {
        }

        #endregion

        public override Task<IValidationResult> ValidateAsync( ValidationArgs args, CancellationToken cancellation ) {

            IValidationResult result = Create<IValidationResult>();

            bool isKwtFromProp;
            // If the key is missing, the out value stays false, so an unset flag selects the
            // keyword-type check.
            args.Configuration.TryGetValue( "IsKwtFromProp", out isKwtFromProp );
            if( !isKwtFromProp ) {
                ItemID propID = null;
                // A missing KeywordType entry and one whose DatabaseID is 0 add the same
                // KeywordTypeNotConfiguredIssue. For example, an ItemID with DatabaseID 0 fails
                // even though the key is present.
                if( args.Configuration.TryGetValue("KeywordType", out propID) ) {
                    // Validate
                    if( propID.DatabaseID == 0 ) {
                        result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeywordType" ) );
                    }
                }
                else {
                    result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeywordType" ) );
                }
            }
            else {
                string propName;
                args.Configuration.TryGetValue( "KwtPropertyName", out propName );
                // Null, empty and whitespace names all fail. The name is not checked against the
                // repository.
                if( string.IsNullOrWhiteSpace( propName ) ) {
                    result.AddIssue( new PropertyNotConfiguredIssue( "KwtPropertyName" ) );
                }
            }


            return Task.FromResult( result );
        }
    }
}

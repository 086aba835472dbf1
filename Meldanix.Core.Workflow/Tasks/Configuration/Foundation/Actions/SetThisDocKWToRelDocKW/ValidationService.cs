/*
 * Validates the SetThisItemKWToRelItemKW configuration and returns an already completed task.
 * IsKwtFromProp selects which setting must be present: either a keyword type whose ID has a
 * nonzero DatabaseID, or a property name that is not blank. The setting for the other mode is
 * ignored.
 */
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.ValidationIssues;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SetThisDocKWToRelDocKW
{
    class ValidationService : ValidationServiceBase
    {
        #region public

        public ValidationService( ConfigurationModule module ) : base( module )
        {
        }
        
        public override System.Threading.Tasks.Task<IValidationResult> ValidateAsync( ValidationArgs args,  System.Threading.CancellationToken cancellation )
        {
            IValidationResult result = Create< IValidationResult >();
            bool isFromProp;
            args.Configuration.TryGetValue("IsKwtFromProp", out isFromProp);
            if (!isFromProp)
            {
                Meldanix.Common.Core.Configuration.ItemID keywordTypeId = null;
                // A missing KeywordType key and a stored ID whose DatabaseID is 0 both produce the
                // same KeywordTypeNotConfiguredIssue.
                if( args.Configuration.TryGetValue( "KeywordType", out keywordTypeId ) )
                {
                    if (keywordTypeId.DatabaseID == 0)
                        result.AddIssue(new KeywordTypeNotConfiguredIssue( "KeywordType" ));
                }
                else
                {
                    result.AddIssue( new KeywordTypeNotConfiguredIssue( "KeywordType" ) );
                }
            }
            else
            {
                string propertyName;
                args.Configuration.TryGetValue("KwtPropertyName", out propertyName);
                // Whitespace-only names count as unset, the same test DependencyService uses when
                // deciding whether to report the property.
                if (string.IsNullOrWhiteSpace(propertyName))
                {
                    result.AddIssue(new PropertyNotConfiguredIssue( "KwtPropertyName" ));
                }
            }
            // The cancellation token is not used, since every check finishes before the task is
            // created.
            return System.Threading.Tasks.Task.FromResult(result);
        }
        #endregion
    }
}

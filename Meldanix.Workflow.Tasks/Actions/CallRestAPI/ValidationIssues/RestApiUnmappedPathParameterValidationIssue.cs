/*
 * Issue identified by a parameter name only, stored exactly as given, null included, for callers
 * reading ParameterName.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues
{
    public class RestApiUnmappedPathParameterValidationIssue: RestApiValidationIssue
    {
        public RestApiUnmappedPathParameterValidationIssue( string parameterName )
        {
            ParameterName = parameterName;
        }

        public string ParameterName { get; }
    }
}

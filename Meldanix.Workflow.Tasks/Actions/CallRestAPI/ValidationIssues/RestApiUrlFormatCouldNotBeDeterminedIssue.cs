/*
 * Issue that carries the URL string it was raised for, stored unchanged, so callers can report it.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues
{
    public class RestApiUrlFormatCouldNotBeDeterminedIssue : RestApiValidationIssue
    {
        public RestApiUrlFormatCouldNotBeDeterminedIssue( string url )
        {
            URL = url;
        }

        public string URL { get; }
    }
}

/*
 * Carries no data; its type alone identifies the issue when callers test it with TryGetIssueAs.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues
{
    public class RestApiBaseUrlNotConfiguredValidationIssue : RestApiValidationIssue
    {
        public RestApiBaseUrlNotConfiguredValidationIssue()
        {
        }
    }
}

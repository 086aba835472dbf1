/*
 * Base for all issue kinds. TryGetIssueAs tests the runtime type and returns false with a null
 * issue when it does not match.
 */
namespace Meldanix.Workflow.Tasks.Actions.CallRestAPI.ValidationIssues
{
    public abstract class RestApiValidationIssue
    {
        public bool TryGetIssueAs<T>( out T issue ) where T : RestApiValidationIssue
        {
            issue = this as T;
            return issue != null;
        }
    }
}

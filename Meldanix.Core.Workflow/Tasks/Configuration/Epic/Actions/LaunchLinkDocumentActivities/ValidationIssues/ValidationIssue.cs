/*
 * Base for this action's issue types. TryGetIssueAs tests the runtime type with an as cast and
 * returns false with null when the type does not match.
 */
using Meldanix.Common.Core.Workflow.Tasks;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues
{
    /// <summary>
    /// Summary description for ValidationIssue
    /// </summary>
    public abstract class ValidationIssue
    {
        public bool TryGetIssueAs<T>( out T issue ) where T : ValidationIssue
        {
                issue = this as T;
                return issue != null;
        }
    }
}

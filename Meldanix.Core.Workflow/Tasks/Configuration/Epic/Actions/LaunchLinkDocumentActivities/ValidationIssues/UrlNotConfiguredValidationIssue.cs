/*
 * Marker issue with no data; its type alone signals that no URL was configured.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues
{
    /// <summary>
    /// Summary description for UrlNotConfiguredValidationIssue
    /// </summary>
    public class UrlNotConfiguredValidationIssue : ValidationIssue
    {
        public UrlNotConfiguredValidationIssue()
        {
        }
    }
}

/*
 * Carries the URL whose format could not be determined, so that a handler can report the value it
 * rejected.
 */
namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues
{
    /// <summary>
    /// Summary description for UrlFormatCouldNotBeDeterminedIssue
    /// </summary>
    public class UrlFormatCouldNotBeDeterminedIssue : ValidationIssue
    {
        public UrlFormatCouldNotBeDeterminedIssue( string url )
        {
            this.URL = url;
        }

        public string URL { get; }
    }
}

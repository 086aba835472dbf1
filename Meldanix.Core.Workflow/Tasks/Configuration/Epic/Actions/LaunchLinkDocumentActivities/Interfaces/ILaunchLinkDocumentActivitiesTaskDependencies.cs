using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces
{
    /// <summary>
    /// Read-only settings the launch task reads. LaunchTypeValue goes with LaunchTypeMappingType,
    /// and the other settings name properties or a keyword to read.
    /// </summary>
    public interface ILaunchLinkDocumentActivitiesViewModel
    {
        LaunchTypeMappingType LaunchTypeMappingType { get; }

        string LauncherResponsePropertyName { get; }

        string LaunchTypePropertyName { get; }

        string LaunchTypeValue { get; }

        string DocLinkerApiUriPropertyName { get; }

        ItemID DocLinkerDescriptionKeywordID { get; }
    }

    /// <summary>
    /// Supplies runtime values from the current document: keyword values by keyword type ID,
    /// property values by name, and the document ID.
    /// </summary>
    public interface ILaunchLinkDocumentActivitiesValueProvider
    {
        LaunchLinkDocumentActivitiesApiValue GetKeywordValue(long keywordTypeId);

        long GetDocumentID();

        LaunchLinkDocumentActivitiesApiValue GetPropertyValue(string propertyName);
    }

    /// <summary>
    /// Sends the prepared HTTP request. Callers own the request and the returned response. A
    /// default cancellation token means the call cannot be cancelled.
    /// </summary>
    public interface IEpicApiInvoker
    {
        Task<System.Net.Http.HttpResponseMessage> InvokeAsync(
            System.Net.Http.HttpRequestMessage request,
            System.Threading.CancellationToken cancellationToken = default);
    }

    public interface IEpicLaunchRequestHelper
    {
        /// <summary>
        /// Attempts to build a URI from the task configuration. Validation issues are collected and returned.
        /// </summary>
        /// <param name="cfg">The TaskConfiguration that contains the Uri configuration</param>
        /// <param name="valueProvider">The Value provider used to construct the uri</param>
        /// <param name="trace">Workflow trace log</param>
        /// <param name="uri">The parsed uri if successfull, otherwise null.</param>
        /// <param name="validationIssues">The validation issues during build attempt.</param>
        /// <returns>true if succesful, false if its unsuccesful</returns>
        bool TryBuildUrl(TaskConfiguration cfg, ILaunchLinkDocumentActivitiesValueProvider valueProvider,
            Meldanix.Workflow.IWorkflowTrace trace, out System.Uri uri,
            out System.Collections.Generic.IReadOnlyList<Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues.ValidationIssue> validationIssues);

        /// <summary>
        /// Returns the header to attach to the launch request, built from the given client ID and
        /// scope.
        /// </summary>
        Task<System.Net.Http.Headers.AuthenticationHeaderValue>
            GetAuthenticationAsync(string ehrAuthClientID, string ehrAuthScope);

        /// <summary>
        /// Builds the request body from the configuration and the current document's values.
        /// </summary>
        System.Net.Http.StringContent GetRequestContent(TaskConfiguration cfg,
            ILaunchLinkDocumentActivitiesValueProvider valueProvider, Meldanix.Workflow.IWorkflowTrace trace);
    }
}

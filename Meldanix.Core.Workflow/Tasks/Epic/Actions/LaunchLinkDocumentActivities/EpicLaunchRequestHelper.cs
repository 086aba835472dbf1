/*
 * Builds the pieces of the Epic Launch Link Document Activities call that the execution task
 * sends: a bearer authorization header, a JSON request body and the target URI. The token comes
 * from a JWT bearer exchange through the injected identity client. The body combines four things,
 * all read through the value provider: the topic parsed from a launcher response property, a
 * launch type, a facility-prefixed document key and an optional keyword description. The URI is
 * checked and reported as validation issues rather than thrown on, so the caller decides how to
 * surface each issue. Instances keep no per-call state beyond the two injected collaborators.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues;
using Meldanix.Epic.OEMO;
using Meldanix.Fhir.SmartOnFhir;
using Meldanix.Localization;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Newtonsoft.Json;
using IWorkflowTrace = Meldanix.Workflow.IWorkflowTrace;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Epic.Actions.LaunchLinkDocumentActivities
{
    internal class EpicLaunchRequestHelper : IEpicLaunchRequestHelper
    {
        /// <summary>
        /// Used only to prefix the document ID when the request body is built.
        /// </summary>
        private readonly IFacilityHelper _facilityHelper;
        /// <summary>
        /// Performs the token exchange in GetAuthenticationAsync; the execution task supplies it
        /// and keeps it between runs.
        /// </summary>
        private readonly IIdentityProviderClient _idpClient;

        public EpicLaunchRequestHelper(
            IIdentityProviderClient idpClient,
            IFacilityHelper facilityHelper)
        {
            Guard.VerifyArgumentNotNull(idpClient, nameof(idpClient));
            Guard.VerifyArgumentNotNull(facilityHelper, nameof(facilityHelper));

            _idpClient = idpClient;
            _facilityHelper = facilityHelper;
        }

        /// <summary>
        /// Exchanges the client ID and scope for an EHR access token and wraps it as an HTTP
        /// "Bearer" authorization value; any exception from the exchange reaches the caller, since
        /// nothing here catches it.
        /// </summary>
        public async Task<AuthenticationHeaderValue> GetAuthenticationAsync(string ehrAuthClientID, string ehrAuthScope)
        {
            Guard.VerifyArgumentNotNull(ehrAuthClientID, nameof(ehrAuthClientID));
            Guard.VerifyArgumentNotNull(ehrAuthScope, nameof(ehrAuthScope));

            var response = await _idpClient.DoJWTBearerExchangeAsync(ehrAuthClientID, ehrAuthScope);

            return new AuthenticationHeaderValue("Bearer", response.EhrAccessToken);
        }

        /// <summary>
        /// Reads the launch configuration from the Launcher response in the PropertyBag and serializes the request content for the
        /// Launch Link Document Activities.
        /// </summary>
        /// <returns>A <see cref="StringContent"/> object contain the request content for the Epic API call.</returns>
        /// <exception cref="TaskTypeConfigurationException">
        /// Thrown when the launcher response does not exist in the property bag, the topic is missing, or the launch type is invalid.
        /// </exception>
        public StringContent GetRequestContent(
            TaskConfiguration cfg,
            ILaunchLinkDocumentActivitiesValueProvider valueProvider,
            IWorkflowTrace trace)
        {
            Guard.VerifyArgumentNotNull(cfg, nameof(cfg));
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            // The launcher response is the first localized string of the configured property; if
            // no such string can be read, the build stops here before any parsing.
            if (!valueProvider.GetPropertyValue(cfg.LauncherResponsePropertyName).TryGetFirstLocalizedStringValue(out string launcherResponse))
            {
                throw new TaskTypeConfigurationException(Strings.GetString("STR_LAUNCHER_RESPONSE_NOT_CONFIGURED"));
            }

            // Only Topic is used from the parsed launcher JSON. A body of literal null
            // deserializes to null, which the null-conditional turns into the missing-topic error
            // instead of a NullReferenceException; malformed JSON throws from the serializer.
            string topic = JsonConvert.DeserializeObject<LauncherResponse>(launcherResponse)?.Topic;
            if (string.IsNullOrWhiteSpace(topic))
            {
                throw new TaskTypeConfigurationException(Strings.GetString("STR_LAUNCHER_VALUE_MISSING_TOPIC"));
            }

            // Starts empty so the out argument in the Property branch has a definite value; each
            // branch below either assigns it or throws.
            string launchType = string.Empty;

            switch (cfg.LaunchTypeMappingType)
            {
                // Property mapping reads the launch type at run time and requires a whole number
                // from 1 to 4, checked in two steps: "3" passes, "0" or "5" fails the range check
                // and "abc" fails parsing. int.TryParse accepts surrounding whitespace and a sign,
                // so " +2 " passes, and the original string, not the parsed number, goes into the
                // payload.
                case Meldanix.Common.Core.Workflow.Enumerations.LaunchTypeMappingType.Property:
                    if (!valueProvider.GetPropertyValue(cfg.LaunchTypePropertyName).TryGetFirstLocalizedStringValue(out launchType))
                    {
                        throw new TaskTypeConfigurationException(Strings.GetString("STR_LAUNCH_TYPE_PROPERTY_NOT_CONFIGURED"));
                    }

                    if (int.TryParse(launchType, out int launchTypeInt))
                    {
                        if (launchTypeInt < 1 || launchTypeInt > 4)
                        {
                            throw new TaskTypeConfigurationException(
                                Strings.GetString("STR_RC_INVALID_LAUNCH_TYPE_VALUE"));
                        }
                    }
                    else
                    {
                        throw new TaskTypeConfigurationException(Strings.GetString("STR_RC_LAUNCH_TYPE_NON_NUMERIC"));
                    }

                    break;
                // Static mapping uses the configured value as is, without the numeric check
                // applied in the Property branch.
                case Meldanix.Common.Core.Workflow.Enumerations.LaunchTypeMappingType.Static:
                    launchType = cfg.LaunchTypeValue;
                    break;
                // Any other mapping value ends the call with a general Exception rather than a
                // configuration exception.
                default:
                    throw new Exception(Strings.GetString("STR_RC_UNKNOWN_LAUNCH_TYPE"));
            }

            // The document key sent to Epic is the work item's document ID as prefixed by the
            // facility helper.
            var prefixedDocIDCreator = new PrefixedDocumentIDCreator(_facilityHelper, valueProvider.GetDocumentID());

            // The topic travels in the LauncherResponsePropertyName field; these property names
            // become the JSON property names when serialized below.
            var requestContent = new LaunchLinkDocumentActivitiesRequestContent
            {
                LauncherResponsePropertyName = topic,
                LaunchType = launchType,
                DocumentKey = prefixedDocIDCreator.PrefixedDocID
            };

            // The description is looked up only when a keyword is configured; otherwise it keeps
            // its empty-string default, so the JSON always carries a Description.
            if (cfg.DocLinkerDescriptionKeywordID != Meldanix.Common.Core.Configuration.ItemID.None)
            {
                // A keyword with no value is not an error: the gap is written to the trace and an
                // empty description is sent.
                if (!valueProvider.GetKeywordValue(cfg.DocLinkerDescriptionKeywordID.DatabaseID).TryGetFirstLocalizedStringValue(out string description))
                {
                    trace.Write(Strings.GetString("STR_DOC_DESC_KEYWORD_NOT_CONFIGURED"));
                    description = string.Empty;
                }

                requestContent.Description = description;
            }

            // Serialized with Json.NET default settings and sent as UTF-8 application/json.
            return new StringContent(JsonConvert.SerializeObject(requestContent), Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Attempts to build the Launch Link Document Activities URI from the task configuration and value provider.
        /// </summary>
        /// <returns>True if the URI was successfully built; otherwise false.</returns>
        public bool TryBuildUrl(
            TaskConfiguration cfg,
            ILaunchLinkDocumentActivitiesValueProvider valueProvider,
            IWorkflowTrace trace,
            out Uri uri,
            out IReadOnlyList<ValidationIssue> validationIssues)
        {
            Guard.VerifyArgumentNotNull(cfg, nameof(cfg));
            Guard.VerifyArgumentNotNull(valueProvider, nameof(valueProvider));
            Guard.VerifyArgumentNotNull(trace, nameof(trace));

            // The issue list is assigned to the out parameter before any return, so callers always
            // get a non-null list; it holds at most one issue.
            var localValidationIssues = new List<ValidationIssue>();
            validationIssues = localValidationIssues;

            // uri stays null on every false return.
            uri = null;

            if (!valueProvider.GetPropertyValue(cfg.DocLinkerApiUriPropertyName).TryGetFirstLocalizedStringValue(out string docLinkerApiUri))
            {
                localValidationIssues.Add(new UrlNotConfiguredValidationIssue());
                return false;
            }

            if (!Uri.TryCreate(docLinkerApiUri, UriKind.Absolute, out Uri newUri) ||
                (newUri.Scheme != Uri.UriSchemeHttp && newUri.Scheme != Uri.UriSchemeHttps))
            {
                localValidationIssues.Add(new UrlFormatCouldNotBeDeterminedIssue(docLinkerApiUri));
                return false;
            }

            uri = newUri;
            return true;
        }

        /// <summary>
        /// Shape of the JSON body sent to Epic; property names are serialized exactly as written.
        /// </summary>
        private class LaunchLinkDocumentActivitiesRequestContent
        {
            public string LauncherResponsePropertyName { get; set; }
            public string LaunchType { get; set; }
            public string DocumentKey { get; set; }
            public string Description { get; set; } = string.Empty;
        }

        /// <summary>
        /// Mirrors the JSON stored in the launcher response property; only Topic is read, and the
        /// other fields are bound when present.
        /// </summary>
        private class LauncherResponse
        {
            public string Url { get; set; }
            public string Topic { get; set; }
            public string Environment { get; set; }
            public string CustomerId { get; set; }
            public string Timezone { get; set; }
            public bool IsNew { get; set; }
        }
    }
}

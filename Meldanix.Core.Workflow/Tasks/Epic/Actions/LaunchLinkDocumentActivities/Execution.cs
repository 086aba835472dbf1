/*
 * Runs the Epic Launch Link Document Activities call for one work item. It checks the application
 * ID setting, loads SMART on FHIR settings and an identity provider client, builds the request
 * through EpicLaunchRequestHelper and POSTs it. Settings, identity client, data source name and
 * facility helper live in static fields shared by every instance in the process; settings are
 * reloaded and the client rebuilt when the session's data source changes. The run status is set to
 * Failed before any work and to Completed only after a success status code, so every exception
 * path leaves it Failed.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common;
using Meldanix.Core.SmartOnFhir;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities;
using Meldanix.Epic.OEMO;
using Meldanix.Fhir.SmartOnFhir;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Workflow;
using Meldanix.Workflow.Core.Tasks;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Tasks;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Workflow.Tasks.Epic.Actions.LaunchLinkDocumentActivities
{
    /// <summary>
    /// This Execution class should only be used for a task with an Initiator of Method or Startup.
    /// </summary>
    internal class Execution : ExecutionBaseAsync<TaskConfiguration, IWorkItem>
    {
        /// <summary>
        /// One client per instance; the identity provider client built by this instance also sends
        /// its requests through it.
        /// </summary>
        private readonly HttpClient _httpClient = new HttpClient();
        /// <summary>
        /// Replaced on every run so it wraps the current identity client and facility helper.
        /// </summary>
        private EpicLaunchRequestHelper _helper;
        private readonly ITaskExecutionUtils _taskExecutionUtils;
        private readonly IPropertyBagService _propertyBagService;

        /// <summary>
        /// Static, so the settings and identity client are reused by later executions in the
        /// process while the data source stays the same.
        /// </summary>
        private static IIdentityProviderClient _identityProviderClient;
        private static IFacilityHelper _facilityHelper;
        private static SmartOnFhirSettings _smartOnFhirSettings;
        private static string _smartOnFhirDataSourceName;

        /// <summary>
        /// Only stores the collaborators; settings and clients are prepared per run in
        /// ExecuteAsync.
        /// </summary>
        public Execution(ITaskExecutionUtils taskExecutionUtils, IPropertyBagService propertyBagService)
        {
            Guard.VerifyArgumentNotNull(taskExecutionUtils, nameof(taskExecutionUtils));
            Guard.VerifyArgumentNotNull(propertyBagService, nameof(propertyBagService));

            _taskExecutionUtils = taskExecutionUtils;
            _propertyBagService = propertyBagService;
        }

        public override async Task<ExecutionResult> ExecuteAsync(
            Meldanix.ISession session,
            IWorkItem item,
            IQueue queue,
            TaskConfiguration configuration,
            Meldanix.Workflow.Tasks.ITaskExecutionArgs args,
            CancellationToken cancellationToken)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(item, nameof(item));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            Guard.VerifyArgumentNotNull(args, nameof(args));

            // The application ID setting must parse as a GUID, but the raw string, not the parsed
            // value, is what gets passed to the settings load.
            string docLinkerApplicationId = ConfigurationManager.AppSettings["DocLinkerSMARTonFHIRApplicationId"];
            if (!Guid.TryParse(docLinkerApplicationId, out Guid result))
            {
                throw new TaskTypeConfigurationException(
                    Strings.GetString("STR_RC_DOCLINKER_INVALIDGUID", docLinkerApplicationId));
            }

            // Settings are reloaded on the first run and whenever the data source name differs by
            // ordinal comparison, so "Prod" followed by "prod" triggers a reload. Clearing the
            // identity client forces it to be rebuilt from the new settings.
            if (_smartOnFhirSettings == null || !string.Equals(_smartOnFhirDataSourceName, session.DataSourceName, StringComparison.Ordinal))
            {
                _smartOnFhirSettings = SmartOnFhirSettings.Load(
                    session.DataSourceName,
                    docLinkerApplicationId);
                _identityProviderClient = null;
                _smartOnFhirDataSourceName = session.DataSourceName;
            }

            // Also covers an earlier run whose client build threw, since the field is only
            // assigned after a successful build.
            if (_identityProviderClient == null)
            {
                _identityProviderClient = BuildIDPClient(_smartOnFhirSettings);
            }

            // Rebuilt on every run, so it follows the current
            // session's data source.
            _facilityHelper = new FacilityHelper(session.DataSourceName);

            _helper = new EpicLaunchRequestHelper(_identityProviderClient, _facilityHelper);

            // Set before any failure point so that every exception thrown below leaves the status
            // Failed.
            args.LastExecutionStatus = LastExecutionStatus.Failed;

            // The property bag type from the configuration selects which bag the values are read
            // from.
            var propertyBag = _taskExecutionUtils.PropertyBags.GetPropertyBag(
                session,
                configuration.PropertyBagType,
                item,
                args);

            var valueProvider = new ValueProvider(_taskExecutionUtils, _propertyBagService, propertyBag, item);

            // The URI is built and validated first, so URL configuration errors are thrown before
            // any token request or network call.
            var uri = BuildUri(configuration, valueProvider, args.WorkflowTrace);

            // Object initializers run in order: the token is fetched before the body is built, so
            // a body configuration error is raised only after a token exchange has already
            // happened.
            var request = new HttpRequestMessage
            {
                Method = HttpMethod.Post,
                RequestUri = uri,
                Headers =
                {
                    Authorization = await _helper.GetAuthenticationAsync(
                            _smartOnFhirSettings.EhrAuthorizationClient.ClientId,
                            _smartOnFhirSettings.EhrAuthorizationClient.Scopes)
                },
                Content = _helper.GetRequestContent(configuration, valueProvider, args.WorkflowTrace)
            };

            System.Net.Http.HttpResponseMessage response;
            // Transport failures and cancellation are traced at Error level and rethrown with
            // their original stack.
            try
            {
                response = await _httpClient.SendAsync(
                    request,
                    cancellationToken);
            }
            catch (Exception ex)
            {
                args.WorkflowTrace.Write(WorkflowTraceLevel.Error, ex.Message ?? "");
                throw;
            }

            // Any non-2xx status fails the run; the server's reason phrase, when present, replaces
            // the localized message.
            if (!response.IsSuccessStatusCode)
            {
                string error = Strings.GetString("STR_EPIC_API_FAIL_STATUSCODE");
                if (!string.IsNullOrEmpty(response.ReasonPhrase))
                {
                    error = response.ReasonPhrase;
                }

                throw new Exception(error);
            }

            args.LastExecutionStatus = LastExecutionStatus.Completed;
            return ExecutionResult.None;
        }

        /// <summary>
        /// Turns the helper's validation issues into exceptions. The first issue decides which one:
        /// an unconfigured URL property and a malformed URL each get their own configuration
        /// message, and any other issue gets a general failure.
        /// </summary>
        private Uri BuildUri(TaskConfiguration configuration, ValueProvider valueProvider, Meldanix.Workflow.IWorkflowTrace trace)
        {
            if (!_helper.TryBuildUrl(configuration, valueProvider, trace, out Uri uri, out var validationIssues))
            {
                foreach (var issue in validationIssues)
                {
                    if (issue.TryGetIssueAs(out Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues.UrlNotConfiguredValidationIssue _))
                    {
                        throw new TaskTypeConfigurationException(
                            Strings.GetString("STR_RC_DOCLINKER_PROPERTY_NOT_CONFIGURED"));
                    }
                    else if (issue.TryGetIssueAs(out Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.ValidationIssues.UrlFormatCouldNotBeDeterminedIssue url))
                    {
                        throw new TaskTypeConfigurationException(
                            Strings.GetString("STR_URL_FORMAT_ERROR", url.URL));
                    }

                    throw new Exception(Strings.GetString("STR_RC_FAILED_TO_BUILD_URI"));
                }
            }

            return uri;
        }

        /// <summary>
        /// Builds the identity provider client from the settings' MeldanixIdPClient section. It
        /// first checks that the token, discovery and JWKS endpoints are absolute URIs, in that
        /// order, and throws on the first that is not.
        /// </summary>
        private IIdentityProviderClient BuildIDPClient(SmartOnFhirSettings smartOnFhirSettings)
        {
            string tokenEndpoint = smartOnFhirSettings.MeldanixIdPClient.Endpoints.Token;
            string discoveryDocument = smartOnFhirSettings.MeldanixIdPClient.Endpoints.DiscoveryDocument;
            string jwksEndpoint = smartOnFhirSettings.MeldanixIdPClient.Endpoints.Jwks;

            if (!Uri.TryCreate(tokenEndpoint, UriKind.Absolute, out _))
            {
                throw new TaskTypeConfigurationException(
                    Strings.GetString("STR_RC_DOCLINKER_MALFORMEDJWT", tokenEndpoint));
            }

            if (!Uri.TryCreate(discoveryDocument, UriKind.Absolute, out _))
            {
                throw new TaskTypeConfigurationException(
                    Strings.GetString("STR_RC_DOCLINKER_MALFORMEDDISCO", discoveryDocument));
            }

            if (!Uri.TryCreate(jwksEndpoint, UriKind.Absolute, out _))
            {
                throw new TaskTypeConfigurationException(
                    Strings.GetString("STR_RC_DOCLINKER_MALFORMEDJWKS", jwksEndpoint));
            }

            var idpEndpoints = new IdentityProviderClientConfigurationEndpoints
            {
                DiscoveryEndpoint = discoveryDocument,
                JwksEndpoint = jwksEndpoint,
                TokenEndpoint = tokenEndpoint
            };

            // IdentityModel's DiscoveryCache keeps the discovery document for the number of
            // minutes set on the EHR authorization client settings, not on the identity provider
            // client settings.
            var dc = new IdentityModel.Client.DiscoveryCache(idpEndpoints.DiscoveryEndpoint)
            {
                CacheDuration = TimeSpan.FromMinutes(smartOnFhirSettings.EhrAuthorizationClient.CacheDuration)
            };

            var configuration = new IdentityProviderClientConfiguration(
                smartOnFhirSettings.MeldanixIdPClient.Authority,
                smartOnFhirSettings.MeldanixIdPClient.ClientId,
                smartOnFhirSettings.MeldanixIdPClient.ClientSecret,
                smartOnFhirSettings.MeldanixIdPClient.Scopes,
                smartOnFhirSettings.UsernameClaim,
                idpEndpoints);

            IIdentityProviderServerEndpoints serverEndpoints = new IdentityProviderServerEndpoints(
                dc,
                Meldanix.Logging.Logger.ILogger,
                idpEndpoints);

            // Hands the client this instance's HttpClient through a factory instead of letting it
            // create its own.
            return new MeldanixIdentityProviderClient(
                configuration,
                serverEndpoints,
                Meldanix.Logging.Logger.ILogger,
                () => _httpClient);
        }
    }
}

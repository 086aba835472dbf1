using Meldanix.Fhir.SmartOnFhir.Logging;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// SmartOnFhir service that provides end to end processing of an EHR initiated SMART on FHIR launch.
    /// </summary>
    public sealed class SmartOnFhirService : ISmartOnFhirService
    {
        private readonly IIdentityProviderClient _idpClient;
        private readonly IEhrAuthorizationClient _ehrAuthzClient;
        private readonly ILogger _logger;

        /// <summary>
        /// SMART on FHIR service constructor.
        /// </summary>
        public SmartOnFhirService(IIdentityProviderClient identityProviderClient, IEhrAuthorizationClient ehrAuthorizationClient, ILogger logger)
        {
            _idpClient = identityProviderClient ?? throw new ArgumentNullException(nameof(identityProviderClient));
            _ehrAuthzClient = ehrAuthorizationClient ?? throw new ArgumentNullException(nameof(ehrAuthorizationClient));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        /// <summary>
        /// Exchanges an EHR identity token for a Meldanix access token. 
        /// </summary>
        /// <param name="issuer">EHR identity provider uri.</param>
        /// <param name="launch">EHR issued launch handle.</param>
        public ISmartOnFhirResponse Launch(string issuer, string launch, bool omitCorrelationId = false)
        {
            // Blocks on the async version; ConfigureAwait(false) inside keeps the continuations
            // off the caller's synchronization context.
            using (_logger.LogEnterExit("Launch(issuer: {0}, launch: {1}, omitCorrelationId: {2})", issuer, launch, omitCorrelationId))
            {
                return LaunchAsync(issuer, launch, omitCorrelationId).ConfigureAwait(false).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Exchanges an EHR identity token for a Meldanix access token. 
        /// </summary>
        /// <param name="issuer">EHR identity provider uri.</param>
        /// <param name="launch">EHR issued launch handle.</param>
        public async Task<ISmartOnFhirResponse> LaunchAsync(string issuer, string launch, bool omitCorrelationId = false)
        {
            using (_logger.LogEnterExit("LaunchAsync(issuer: {0}, launch: {1}, omitCorrelationId: {2})", issuer, launch, omitCorrelationId))
            {
                // With omitCorrelationId, no new ID is made and no scope is started, so any scope
                // the caller already opened stays in effect.
                if (omitCorrelationId)
                {
                    return await InternalLaunchAsync(issuer, launch).ConfigureAwait(false);
                }

                var correlationId = Guid.NewGuid().ToString();
                _logger.LogTrace("Using Correlation ID: {0}", correlationId);

                // Every log line written inside the launch carries this correlation ID through the
                // logger scope.
                using (_logger.BeginScope(new Dictionary<string, object> { { "CorrelationId", correlationId } }))
                {
                    return await InternalLaunchAsync(issuer, launch).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Never throws: any exception, including the argument guards, comes back as an error
        /// response.
        /// </summary>
        private async Task<ISmartOnFhirResponse> InternalLaunchAsync(string issuer, string launch)
        {
            // Implentation of ISmartOnFhirService is a composition type that delegates to instances of 
            // 
            //     IEhrAuthorizationClient 
            //         authorizing delegate to "point-of-authentication", represented by an authorization server
            //         launch and returning grant, id_token, (refresh token) 
            //
            // and 
            // 
            //    IIdentityProviderClient 
            //        token exchange, [exchange vendor identity for enterprise-context access token], refresh exchange
            //
            // to provide entire process of launching. It encapsulates exceptions and communicates process reporting via SmartOnFhirResponse.

            _logger.LogInformation("Attempting to execute with issuer '{0}' and launch '{1}'.", issuer, launch);
            try
            {
                // The guards sit inside the try so bad arguments also come back as an error
                // response rather than an exception.
                Guard.StringIsNotNullOrWhitespace(issuer, nameof(issuer));
                Guard.StringIsNotNullOrWhitespace(launch, nameof(launch));

                using (_logger.LogPerformanceTrace(nameof(LaunchAsync)))
                {
                    _logger.LogInformation("Authorizing with the EHR Authorization server.");
                    EhrAuthorizationResponse ehrAuthzResp;
                    using (_logger.LogPerformanceTrace("EHR Authorization Client AuthorizeAsync()"))
                    {
                        // The identity token and context from this step feed both exchange steps
                        // below, so EHR authorization must come first.
                        ehrAuthzResp = await _ehrAuthzClient.AuthorizeAsync(issuer, launch).ConfigureAwait(false);
                    }
                    _logger.LogInformation("Exchanging EHR Identity Token for Meldanix Access Token.");
                    string idpResp;
                    using (_logger.LogPerformanceTrace("Identity Provider Client DoTokenExchangeAsync()"))
                    {
                        idpResp = await _idpClient.DoTokenExchangeAsync(ehrAuthzResp.IdToken).ConfigureAwait(false);
                    }
                    _logger.LogInformation("Received Meldanix Access Token");
                    _logger.LogInformation("Adding SMART on FHIR metadata to Meldanix Access Token.");
                    string returnValue;
                    using (_logger.LogPerformanceTrace("Identity Provider Client DoAddendumExchangeAsync()"))
                    {
                        // The second exchange takes the token from the first and adds the launch
                        // context to it.
                        returnValue = await _idpClient.DoAddendumExchangeAsync(idpResp, ehrAuthzResp.Context).ConfigureAwait(false);
                    }
                    _logger.LogInformation("Received Meldanix Access Token (with metadata).");
                    _logger.LogInformation("SMART On FHIR Launch Successful.");
                    // The caller receives the enriched token, not the token from the first
                    // exchange.
                    return new SmartOnFhirResponse(returnValue, ehrAuthzResp.AccessToken, ehrAuthzResp.Context);
                }
            }
            catch (Exception e)
            {
                _logger.LogException(e);
                // The error response carries the exception type name and its full ToString output,
                // including the stack trace.
                return new SmartOnFhirResponse(errorType: e.GetType().Name, errorDetails: e.ToString());
            }
        }
    }
}

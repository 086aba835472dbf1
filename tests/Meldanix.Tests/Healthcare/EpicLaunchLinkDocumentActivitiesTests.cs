/*
 * Drives the workflow action's internal launch request helper, created by reflection with an
 * identity provider client and an IFacilityHelper, through its two jobs. First,
 * GetAuthenticationAsync runs against a real MeldanixIdentityProviderClient whose HttpClient sends
 * requests to an in-process HttpMessageHandler that serves a key set and issues signed tokens.
 * This lets the test see both the posted form and the header built from the reply. Second,
 * GetRequestContent runs with a TaskConfiguration and a value provider holding a launcher response
 * and a launch type. It checks the exact JSON body for a constant launch type and the exception
 * for an out-of-range launch type read from a property.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Tokens.Jwt;
using System.Net;
using System.Net.Http;
using System.Reflection;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using IdentityModel.Client;
using Microsoft.IdentityModel.Tokens;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Enumerations;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities;
using Meldanix.Core.Workflow.Tasks.Configuration.Epic.Actions.LaunchLinkDocumentActivities.Interfaces;
using Meldanix.Core;
using Meldanix.Epic.OEMO;
using Meldanix.Fhir.SmartOnFhir;
using Meldanix.Workflow.Core.Trace;
using Xunit;

namespace Meldanix.Tests.Healthcare
{
    /// <summary>
    /// The Epic "Launch Link Document Activities" workflow action: its request helper turns the
    /// action's configuration, the launcher response and the document into the JSON body sent to
    /// Epic, with the OEMO facility prefix on the document key.
    /// </summary>
    public class EpicLaunchLinkDocumentActivitiesTests
    {
        /// <summary>
        /// Reports facility ID F1 and is neither primary nor a destination. The helper prefixes the
        /// document key with this ID, so document 1234 becomes F1.1234.
        /// </summary>
        private sealed class Facility : IFacilityHelper
        {
            public Dictionary<string, OnBaseFacilityInstall> Facilities { get; } = new Dictionary<string, OnBaseFacilityInstall>();
            public string FacilityID => "F1";
            public bool IsPrimaryFacility => false;
            public bool IsCurrentFacility(string facilityID) => facilityID == FacilityID;
            public bool IsDestinationFacility() => false;
            public bool TryGetDestinationFacilityUrl(string facilityID, out string facilityUrl) { facilityUrl = null; return false; }
        }

        /// <summary>The work item's document and property bag.</summary>
        private sealed class Values : ILaunchLinkDocumentActivitiesValueProvider
        {
            /// <summary>
            /// Property values by name. GetPropertyValue wraps a found value as a one-element value
            /// and a missing name as an empty one. A null name is looked up as the empty string.
            /// </summary>
            public readonly Dictionary<string, string> Properties = new Dictionary<string, string>();
            public long GetDocumentID() => 1234;
            /// <summary>
            /// Any keyword read throws. The configurations below set DocLinkerDescriptionKeywordID
            /// to ItemID.None and expect an empty Description.
            /// </summary>
            public LaunchLinkDocumentActivitiesApiValue GetKeywordValue(long keywordTypeId) => throw new NotSupportedException();
            public LaunchLinkDocumentActivitiesApiValue GetPropertyValue(string propertyName) =>
                Properties.TryGetValue(propertyName ?? "", out string v)
                    ? new LaunchLinkDocumentActivitiesApiValue(new[] { v }, new object[] { v })
                    : new LaunchLinkDocumentActivitiesApiValue(new string[0], new object[0]);
        }

        /// <summary>
        /// The client used when no other is given. Every exchange throws NotSupportedException, so
        /// a token exchange during GetRequestContent would surface as that exception.
        /// </summary>
        private sealed class NoIdentityProvider : IIdentityProviderClient
        {
            public Task<ISmartOnFhirResponse> DoJWTBearerExchangeAsync(string fhirAuthClientId, string fhirAuthScope) => throw new NotSupportedException();
            public Task<string> DoTokenExchangeAsync(string ehrIdToken) => throw new NotSupportedException();
            public Task<string> DoAddendumExchangeAsync(string meldanixAccessToken, string metadata) => throw new NotSupportedException();
        }

        /// <summary>Stands in for the Meldanix identity provider: its token and key set endpoints.</summary>
        private sealed class IdentityProvider : HttpMessageHandler
        {
            public const string Authority = "https://idp.invalid";
            /// <summary>
            /// Each handler gets a new 2048-bit RSA key with key ID k1. The same key is published
            /// at /jwks and signs the issued token, so the two always agree.
            /// </summary>
            private readonly RsaSecurityKey _key = new RsaSecurityKey(RSA.Create(2048)) { KeyId = "k1" };
            /// <summary>
            /// Form keeps the body of the last token request. When Refuse is set, the token
            /// endpoint answers 400 with invalid_grant.
            /// </summary>
            public string Form;
            public bool Refuse;

            private static HttpResponseMessage Json(string json, HttpStatusCode status = HttpStatusCode.OK) =>
                new HttpResponseMessage(status) { Content = new StringContent(json, System.Text.Encoding.UTF8, "application/json") };

            protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                // Only the /jwks path is answered as a key set. Any other path is handled as a
                // token request.
                if (request.RequestUri.AbsolutePath == "/jwks")
                {
                    JsonWebKey jwk = JsonWebKeyConverter.ConvertFromRSASecurityKey(_key);
                    // The key set JSON carries the key's modulus and exponent, with RS256 as the
                    // algorithm and the key ID k1.
                    return Json("{\"keys\":[{\"kty\":\"RSA\",\"use\":\"sig\",\"alg\":\"RS256\",\"kid\":\"" + jwk.Kid + "\",\"n\":\"" + jwk.N + "\",\"e\":\"" + jwk.E + "\"}]}");
                }
                // The body is read before the Refuse check, so a refused request still leaves its
                // form in Form.
                Form = await request.Content.ReadAsStringAsync();
                if (Refuse)
                    return Json("{\"error\":\"invalid_grant\"}", HttpStatusCode.BadRequest);
                // The issuer matches the client's configured authority and the subject is u1. The
                // token is valid from one minute ago to five minutes ahead, so it is valid as soon
                // as it is issued.
                string token = new JwtSecurityTokenHandler().CreateEncodedJwt(Authority, null, new ClaimsIdentity(new[] { new Claim("sub", "u1") }),
                    DateTime.UtcNow.AddMinutes(-1), DateTime.UtcNow.AddMinutes(5), DateTime.UtcNow, new SigningCredentials(_key, SecurityAlgorithms.RsaSha256));
                // The reply carries both the signed access token and a fhir_access_token of
                // epic-token. The header check expects the latter.
                return Json("{\"access_token\":\"" + token + "\",\"token_type\":\"Bearer\",\"expires_in\":300,\"fhir_access_token\":\"epic-token\"}");
            }
        }

        /// <summary>
        /// Loads the internal helper type by name. Its constructor receives the given identity
        /// provider client, or NoIdentityProvider when none is passed, together with the F1
        /// facility.
        /// </summary>
        private static IEpicLaunchRequestHelper Helper(IIdentityProviderClient idp = null) => (IEpicLaunchRequestHelper)Activator.CreateInstance(
            typeof(TaskConfiguration).Assembly.GetType("Meldanix.Core.Workflow.Tasks.Epic.Actions.LaunchLinkDocumentActivities.EpicLaunchRequestHelper", true),
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null,
            new object[] { idp ?? new NoIdentityProvider(), new Facility() }, null);

        [Fact]
        public async Task TheBearerHeaderCarriesTheEhrTokenOfTheJwtBearerExchangeWithTheMeldanixIdentityProvider()
        {
            // The identity provider client as the action's Execution.BuildIDPClient builds it.
            var endpoints = new IdentityProviderClientConfigurationEndpoints
            {
                DiscoveryEndpoint = IdentityProvider.Authority + "/.well-known/openid-configuration",
                JwksEndpoint = IdentityProvider.Authority + "/jwks",
                TokenEndpoint = IdentityProvider.Authority + "/token",
            };
            var configuration = new IdentityProviderClientConfiguration(IdentityProvider.Authority, "meldanix-client", "secret", "openid", "ehr_username", endpoints);
            var idp = new IdentityProvider();
            var http = new HttpClient(idp);
            // The factory always returns the one HttpClient over the handler, so the client's
            // token requests reach IdentityProvider and fill its Form.
            var client = new MeldanixIdentityProviderClient(configuration,
                new IdentityProviderServerEndpoints(new DiscoveryCache(endpoints.DiscoveryEndpoint), Meldanix.Logging.Logger.ILogger, endpoints),
                Meldanix.Logging.Logger.ILogger, () => http);

            // Exchanges client ID epic-client and scope launch. The header must be Bearer plus the
            // fhir_access_token from the reply, not the signed access token.
            var header = await Helper(client).GetAuthenticationAsync("epic-client", "launch");
            Assert.Equal("Bearer epic-token", header.ToString());
            // The form is URL-encoded, so the colons in the grant type appear as %3A.
            Assert.Contains("grant_type=urn%3Ameldanix%3Aparams%3Aoauth%3Agrant-type%3Afhir-jwt-bearer", idp.Form);
            Assert.Contains("fhir_auth_client_id=epic-client", idp.Form);
            Assert.Contains("fhir_auth_scope=launch", idp.Form);

            // Setting Refuse on the same handler makes the next token request fail with 400
            // invalid_grant.
            idp.Refuse = true;
            var refused = await Assert.ThrowsAnyAsync<Exception>(() => Helper(client).GetAuthenticationAsync("epic-client", "launch"));
            // ThrowsAnyAsync also accepts derived exception types, so the type name check pins
            // down the exact exception raised for a refused exchange.
            Assert.Equal("ErrorFromJwtBearerException", refused.GetType().Name);
        }

        [Fact]
        public void TheConfiguredLaunchTypeModesBuildTheRequestWithTheFacilityPrefixedDocumentKey()
        {
            var values = new Values();
            // The launcher response is JSON. Its Topic, topic-1, becomes the value of
            // LauncherResponsePropertyName in the request body.
            values.Properties["Launcher"] = "{\"Topic\":\"topic-1\",\"Url\":\"https://epic.invalid/launch\"}";
            // Launch type 5 lies outside 1 to 4. The property mode below therefore throws, while
            // the constant mode never reads this property.
            values.Properties["LaunchType"] = "5";

            // A constant launch type, as the configuration's validation and serialization store it.
            var constant = new TaskConfiguration
            {
                LauncherResponsePropertyName = "Launcher",
                LaunchTypeMappingType = LaunchTypeMappingType.Const,
                LaunchTypeValue = "2",
                DocLinkerDescriptionKeywordID = ItemID.None,
            };
            string body = Helper().GetRequestContent(constant, values, WorkflowTrace.GetWorkflowTrace())
                .ReadAsStringAsync().Result;
            // The body is compared as an exact string, so both field order and values matter:
            // topic-1 from the launcher, 2 from LaunchTypeValue, F1.1234 from the facility and
            // document ID, and an empty Description because no keyword is set.
            Assert.Equal("{\"LauncherResponsePropertyName\":\"topic-1\",\"LaunchType\":\"2\",\"DocumentKey\":\"F1.1234\",\"Description\":\"\"}", body);

            // The default mode a new action is configured with (ConfigurationService): the launch type
            // is read from a property and must be 1 to 4.
            var property = new TaskConfiguration
            {
                LauncherResponsePropertyName = "Launcher",
                LaunchTypeMappingType = LaunchTypeMappingType.PropertyName,
                LaunchTypePropertyName = "LaunchType",
                DocLinkerDescriptionKeywordID = ItemID.None,
            };
            // In property mode, 5 is read from the LaunchType property and is out of range, so
            // building the request throws TaskTypeConfigurationException.
            Assert.Throws<Meldanix.Workflow.Tasks.TaskTypeConfigurationException>(
                () => Helper().GetRequestContent(property, values, WorkflowTrace.GetWorkflowTrace()));
        }
    }
}

using IdentityModel.Client;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <seealso cref="IdentityModel.Client.TokenRequest" />
    internal sealed class JWTBearerTokenRequest : TokenRequest
    {
        /// <summary>
        /// The fhir jwt bearer grant
        /// </summary>
        public const string FHIR_JWT_BEARER_GRANT = "urn:meldanix:params:oauth:grant-type:fhir-jwt-bearer";

        /// <summary>
        /// The fhir authentication client id
        /// </summary>
        public const string FHIR_AUTH_CLIENT_ID = "fhir_auth_client_id";

        /// <summary>
        /// The fhir authentication scope
        /// </summary>
        public const string FHIR_AUTH_SCOPE = "fhir_auth_scope";

        /// <summary>
        /// Gets or sets the fhir authentication client identifier.
        /// </summary>
        /// <value>
        /// The fhir authentication client identifier.
        /// </value>
        public string FhirAuthClientId { get; set; }

        /// <summary>
        /// Gets or sets the fhir authentication scope.
        /// </summary>
        /// <value>
        /// The fhir authentication scope.
        /// </value>
        public string FhirAuthScope { get; set; }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>JWTBearerTokenRequest</returns>
        public JWTBearerTokenRequest Clone()
        {
            // The clone gets its own Parameters dictionary, so adding parameters to the clone
            // leaves the source request unchanged.
            var clone = new JWTBearerTokenRequest
            {
                Address = Address,
                AuthorizationHeaderStyle = AuthorizationHeaderStyle,
                ClientAssertion = ClientAssertion,
                ClientCredentialStyle = ClientCredentialStyle,
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                GrantType = GrantType,
                FhirAuthClientId = FhirAuthClientId,
                FhirAuthScope = FhirAuthScope,
                Parameters = new Parameters()
            };
            if (Parameters != null)
            {
                foreach (var item in Parameters)
                {
                    // Add throws on a duplicate key, but keys copied from one dictionary are
                    // already unique.
                    clone.Parameters.Add(item);
                }
            }
            return clone;
        }
    }
}

/*
 * Describes a token request for a custom addendum-exchange grant: a subject token, its type and a
 * metadata string on top of the client and endpoint settings. The invoker extension turns these
 * properties into form parameters on a clone, so the object a caller builds is never the one that
 * gets sent.
 */
using IdentityModel;
using IdentityModel.Client;
using System.Net.Http.Headers;

namespace Meldanix.Fhir.SmartOnFhir
{
    internal sealed class AddendumExchangeTokenRequest : TokenRequest
    {
        /// <summary>
        /// Sent as the grant_type value; METADATA is the form key under which Metadata is posted.
        /// </summary>
        public const string GRANT_TYPE = "urn:meldanix:params:oauth:grant-type:addendum-exchange";
        public const string METADATA = "metadata";

        /// <summary>
        /// Gets or sets the subject token.
        /// </summary>
        public string SubjectToken { get; set; }

        /// <summary>
        /// Gets or sets the subject token type.
        /// </summary>
        public string SubjectTokenType { get; set; } = "access_token";

        /// <summary>
        /// Gets or sets the metadata.
        /// </summary>
        public string Metadata { get; set; }

        public AddendumExchangeTokenRequest Clone()
        {
            var target = new AddendumExchangeTokenRequest
            {
                Address = Address,
                AuthorizationHeaderStyle = AuthorizationHeaderStyle,
                ClientAssertion = ClientAssertion,
                ClientCredentialStyle = ClientCredentialStyle,
                ClientId = ClientId,
                ClientSecret = ClientSecret,
                SubjectToken = SubjectToken,
                SubjectTokenType = SubjectTokenType,
                Metadata = Metadata,
                Parameters = new Parameters()
            };
            // Parameters starts as a new collection above and the source entries are copied into
            // it, so later additions to the clone leave the original's collection unchanged; a
            // null source collection leaves the clone with an empty one.
            if (Parameters != null)
            {
                foreach (var param in Parameters)
                {
                    target.Parameters.Add(param);
                }
            }

            return target;
        }
    }
}

    /*
     * Defines the exception types raised when SMART on FHIR launch, authorization, token, key-set
     * or discovery steps fail, together with their message templates. Each constructor builds its
     * message by passing a template from the nested Strings class and its own arguments to
     * String.Format with the invariant culture, so the text does not change with the thread
     * culture. None of the types adds fields or properties, so code that catches them can tell
     * failures apart only by type and message.
     */
    using System;
    using System.Linq;

namespace Meldanix.Fhir.SmartOnFhir
{
    /// <summary>
    /// Because this class is internal, every nested exception can be reached only inside this
    /// assembly, even though each one is declared public; code elsewhere sees them only as
    /// Exception.
    /// </summary>
    internal static class Exceptions
    {
        public class LaunchIssuerIsNotAValidUriException : Exception
        {
            /// <summary>
            /// The issuer is copied into the message between quotes, so 'abc' yields "Specified
            /// launch issuer 'abc' is not a valid Uri."; a null issuer formats as an empty string
            /// rather than throwing.
            /// </summary>
            public LaunchIssuerIsNotAValidUriException(string issuer) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.LAUNCH_ISSUER_IS_NOT_A_VALID_URI, issuer)) { }
        }

        public class LaunchIssuerIsNotApprovedException : Exception
        {
            /// <summary>
            /// Kept apart from the invalid-Uri exception so that an issuer that is not a valid Uri
            /// and one that is not approved for launch surface as different types.
            /// </summary>
            public LaunchIssuerIsNotApprovedException(string issuer) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.LAUNCH_ISSUER_IS_NOT_VALID, issuer)) { }
        }

        public class TokenIssuerIsNotApprovedException : Exception
        {
            /// <summary>
            /// Token issuers have their own exception and message, which names the Approved Token
            /// Issuers list instead of the launch list.
            /// </summary>
            public TokenIssuerIsNotApprovedException(string issuer) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.TOKEN_ISSUER_IS_NOT_VALID, issuer)) { }
        }

        public class ErrorFromTokenResponseException : Exception
        {
            /// <summary>
            /// The error text is inserted unchanged, e.g. invalid_grant yields "Error from Token
            /// response: 'invalid_grant'".
            /// </summary>
            public ErrorFromTokenResponseException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_TOKEN_RESPONSE, error)) { }
        }

        public class ErrorFromAuthResponseException : Exception
        {
            public ErrorFromAuthResponseException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_AUTH_RESPONSE, error)) { }
        }

        public class StatesDoNotMatchException : Exception
        {
            /// <summary>
            /// origState fills the first placeholder and respState the second, so ("a", "b") yields
            /// "State 'a' does not match response state 'b'."
            /// </summary>
            public StatesDoNotMatchException(string origState, string respState) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.STATES_DO_NOT_MATCH, origState, respState)) { }

        }

        public class FailedToGetAuthorizationCodeException : Exception
        {
            /// <summary>
            /// Takes the endpoint address that was called, and the message quotes it to show which
            /// server failed.
            /// </summary>
            public FailedToGetAuthorizationCodeException(string authEndpoint) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.FAILED_TO_GET_AUTHORIZATION_CODE, authEndpoint)) { }
        }

        public class FailedToGetTokensException : Exception
        {
            public FailedToGetTokensException(string tokenEndpoint) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.FAILED_TO_GET_TOKENS, tokenEndpoint)) { }
        }

        public class SubjectClaimValidationFailedException : Exception
        {
            /// <summary>
            /// With no arguments, String.Format returns the template unchanged; this holds only
            /// while the template contains no unescaped brace, which would raise FormatException.
            /// </summary>
            public SubjectClaimValidationFailedException() : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.SUBJECT_CLAIM_VALIDATION_FAILED)) { }
        }

        public class AuthCodeNotFoundException : Exception
        {
            public AuthCodeNotFoundException() : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.AUTH_CODE_NOT_FOUND)) { }
        }

        public class RedirectUriInvalidException : Exception
        {
            /// <summary>
            /// The template puts {1} before {0}, so the message shows redirectLocation first: ("X",
            /// "Y") yields "Specified redirect location 'Y' does not match configured redirect Uri
            /// 'X'. ..."; keep the template and the argument order in step when changing either.
            /// </summary>
            public RedirectUriInvalidException(string configRedirectUri, string redirectLocation) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.REDIRECT_URI_INVALID, configRedirectUri, redirectLocation)) { }
        }

        public class RedirectUriBadFormatException : Exception
        {
            public RedirectUriBadFormatException(string redirectUri) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.REDIRECT_URI_BAD_FORMAT, redirectUri)) { }
        }

        public class JwksEndpointNotFoundException : Exception
        {
            public JwksEndpointNotFoundException() : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.JWKS_ENDPOINT_NOT_FOUND)) { }
        }

        public class JsonWebKeySetNotFoundException : Exception
        {
            /// <summary>
            /// Takes the queried endpoint, unlike JwksEndpointNotFoundException, which has no
            /// endpoint to report and so takes no argument.
            /// </summary>
            public JsonWebKeySetNotFoundException(string jwksEndpoint) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.JWKS_NOT_FOUND, jwksEndpoint)) { }
        }

        public class FailedToGetEndpointsException : Exception
        {
            /// <summary>
            /// The endpoints object is formatted through its ToString, so the message shows
            /// whatever that returns; a null endpoints value formats as empty.
            /// </summary>
            public FailedToGetEndpointsException(string issuer, TokenEndpoints endpoints) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.FAILED_TO_GET_ENDPOINTS, issuer, endpoints)) { }
        }

        public class ErrorFromAddendumExchangeException : Exception
        {
            /// <summary>
            /// The addendum, access token and JWT bearer exceptions share one shape and differ only
            /// in which request their message names.
            /// </summary>
            public ErrorFromAddendumExchangeException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_ADDENDUM_EXCHANGE, error)) { }
        }

        public class ErrorFromAccessTokenException : Exception
        {
            public ErrorFromAccessTokenException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_ACCESS_TOKEN, error)) { }
        }

        public class ErrorFromJwtBearerException : Exception
        {
            public ErrorFromJwtBearerException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_JWT_BEARER, error)) { }
        }

        public class FhirAccessTokenIsNullException : Exception
        {
            public FhirAccessTokenIsNullException() : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.FHIR_ACCESS_TOKEN_IS_NULL)) { }
        }

        public class ErrorFromDiscoveryDocumentException : Exception
        {
            public ErrorFromDiscoveryDocumentException(string error) : base(String.Format(System.Globalization.CultureInfo.InvariantCulture, Strings.ERROR_FROM_DISCOVERY_DOCUMENT, error)) { }
        }

        /// <summary>
        /// These are composite-format templates for the constructors above; a literal brace in any
        /// of them must be doubled, and each placeholder index needs a matching argument, or
        /// String.Format throws FormatException when the exception is constructed.
        /// </summary>
        public static class Strings
        {
            public const string LAUNCH_ISSUER_IS_NOT_A_VALID_URI = "Specified launch issuer '{0}' is not a valid Uri.";
            public const string LAUNCH_ISSUER_IS_NOT_VALID = "Specified issuer '{0}' is not an approved launch issuer. Verify issuer is in the configured Approved Launch Issuers list.";
            public const string TOKEN_ISSUER_IS_NOT_VALID = "Specified issuer '{0}' is not an approved token issuer. Verify issuer is in the configured Approved Token Issuers list.";
            public const string FAILED_TO_GET_AUTHORIZATION_CODE = "Failed to get authorization code from endpoint '{0}'.";
            public const string FAILED_TO_GET_TOKENS = "Failed to get tokens from endpoint '{0}'.";
            public const string SUBJECT_CLAIM_VALIDATION_FAILED = "Subject claim validation failed.";
            public const string ERROR_FROM_TOKEN_RESPONSE = "Error from Token response: '{0}'";
            public const string ERROR_FROM_AUTH_RESPONSE = "Error from Authorization response: '{0}'";
            public const string AUTH_CODE_NOT_FOUND = "Authorization code not found.";
            public const string STATES_DO_NOT_MATCH = "State '{0}' does not match response state '{1}'.";
            public const string REDIRECT_URI_INVALID = "Specified redirect location '{1}' does not match configured redirect Uri '{0}'. Verify configured redirect Uri.";
            public const string REDIRECT_URI_BAD_FORMAT = "Specified redirect location '{0}' is not a valid Uri. Verify configured redirect Uri.";
            public const string JWKS_ENDPOINT_NOT_FOUND = "JWKS endpoint not found.";
            public const string JWKS_NOT_FOUND = "JWKS not found at endpoint '{0}'.";
            public const string FAILED_TO_GET_ENDPOINTS = "Failed to get valid endpoint values for issuer '{0}'. Endpoints found: '{1}'.";
            public const string ERROR_FROM_ADDENDUM_EXCHANGE = "Error requesting Addendum Exchange: '{0}'";
            public const string ERROR_FROM_ACCESS_TOKEN = "Error requesting Access Token: '{0}'";
            public const string ERROR_FROM_JWT_BEARER = "Error Requesting JWT Bearer: '{0}'";
            public const string FHIR_ACCESS_TOKEN_IS_NULL = "Fhir access token was null.";
            public const string ERROR_FROM_DISCOVERY_DOCUMENT = "Error retrieving discovery document: '{0}'";
        }
    }
}

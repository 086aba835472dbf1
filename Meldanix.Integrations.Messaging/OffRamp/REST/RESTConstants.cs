using System;
using Meldanix.Common.Core;
using Meldanix.WorkView.Shared.Attributes;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// Constant values used by the REST offramp
    /// </summary>
    public static class Constants
    {
        /// <summary>
        /// Default target namespace
        /// </summary>
        public const string DefaultTargetNamespace = "http://meldanix.integrations.eisrestofframp/";

        /// <summary>
        /// Name of an array item
        /// </summary>
        public const string EISArrayItem = "EISArrayItem";

        /// <summary>
        /// Name of the Ethos API key property
        /// </summary>
        public const string EthosAPIKey = "EthosAPIKey";
    }
    /// <summary>
    /// Byte encoding format of REST message
    /// </summary>
    public enum RESTMessageFormat
    {
        /// <summary>
        /// Message is in XML
        /// </summary>
        XML,
        /// <summary>
        /// Message is in JSON
        /// </summary>
        JSON
    }
    /// <summary>
    /// Defines where in request/response the http header should reside
    /// </summary>
    public enum HeaderType
    {
        /// <summary>
        /// Defines a header value that should be added to a request
        /// </summary>
        Request,
        /// <summary>
        /// Defines a header value that should be read from the response
        /// </summary>
        Response,
        /// <summary>
        /// Defines a header value that should be read from the authentication response
        /// </summary>
        AuthResponse,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Content = 3,
    }
    /// <summary>
    /// Defines where to get the value for the http header from. Either set to a constant value or get the value from a named property
    /// </summary>
    public enum HeaderSource
    {
        /// <summary>
        /// The value should be fetched as a constant
        /// </summary>
        ConstantValue,
        /// <summary>
        /// The value should be fetched as a property
        /// </summary>
        Property
    }
    /// <summary>
    /// Defined the REST verb to use for Rest service calls
    /// </summary>
    public enum HttpMethod
    {
        /// <summary>
        /// Http GET command
        /// </summary>
        GET,
        /// <summary>
        /// Http POST command
        /// </summary>
        POST,
        /// <summary>
        /// Http PUT command
        /// </summary>
        PUT,
        /// <summary>
        /// Http PATCH command
        /// </summary>
        PATCH,
        /// <summary>
        /// Http DELETE command
        /// </summary>
        DELETE,
        /// <summary>
        /// Http HEAD command
        /// </summary>
        HEAD,
        /// <summary>
        /// Http OPTIONS command
        /// </summary>
        OPTIONS,
        /// <summary>
        /// Http CONNECT command
        /// </summary>
        CONNECT,
        /// <summary>
        /// Http TRACE command
        /// </summary>
        TRACE
    }
    /// <summary>
    /// Possible OAuth Client ID and Client Secret options
    /// </summary>
    public enum ClientAuthentication
    {
        /// <summary>
        /// Localized wrapper
        /// </summary>
        [Localization("STR_RC_NONE")]
        None,

        /// <summary>
        /// Send in the body of the post
        /// </summary>
        [Localization("STR_RC_BODY")]
        Body,

        /// <summary>
        /// Send in a basic auth HTTP header
        /// </summary>
        [Localization("STR_RC_HEADER")]
        Header
    }
    /// <summary>
    /// Type of authentication used for the REST offramp call
    /// </summary>
    public enum RESTAuthenticationStyle
    {
        /// <summary>
        /// Wrapper to localize the string, no other meaning
        /// </summary>
        [Localization("STR_RC_NONE")]
        None,

        /// <summary>
        /// Use an HTTP Basic authentication scheme with the http headers
        /// </summary>
        [Localization("STR_RC_OFFRAMP_HTTPBASIC")]
        HttpBasic,

        /// <summary>
        /// Use the OAuth2 client credential grant style, the client id and secret will be sent in the authorization headers to access the endpoint
        /// </summary>
        [Localization("STR_RC_OAUTH_CLIENT_CRED")]
        OAuthClientCredentialGrant,

        /// <summary>
        /// Use the OAuth2 password credential grant style, the client id and client secret will be sent in the authorization content body to access the endpoint. The username and password will be used to generate the authorization header to send to the endpoint.
        /// </summary>
        [Localization("STR_RC_OAUTH_PWD_CRED")]
        OAuthPasswordCredentialGrant,

        /// <summary>
        /// Use an access token to Ethos Integration obtained with an API key
        /// </summary>
        [Localization("STR_RC_ETHOS_AUTH")]
        EthosAuthentication,
    }
}

using System.Collections.Generic;
using System.Xml.Serialization;
using Meldanix.Localization;

namespace Meldanix.Integrations.Messaging.OffRamp.REST
{
    /// <summary>
    /// Authentication settings used to access the REST service
    /// </summary>
    [XmlType("authInfo")]
    public class AuthenticationInfo
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public AuthenticationInfo()
        {
            // Headers starts empty so that Clone and serialization always have a list to work
            // with.
            Headers = new List<HeaderInfo>();
        }

        /// <summary>
        /// Authentication style to use: HTTP Basic Authentication for username and password, OAuth Client Credential Grant
        /// </summary>
        [XmlAttribute("authstyle")]
        public RESTAuthenticationStyle AuthenticationStyle { get; set; }

        /// <summary>
        /// Where the OAuth client ID and Secret should reside (in the http header or message body)
        /// </summary>
        [XmlAttribute("clientauth")]
        public ClientAuthentication ClientAuthentication { get; set; }

        /// <summary>
        /// Service Username for HttpBasic
        /// </summary>
        [XmlAttribute("username")]
        public string AuthUserName { get; set; }

        /// <summary>
        /// OAuth client id to use
        /// </summary>
        [XmlAttribute("clientid")]
        public string ClientID { get; set; }
        
        /// <summary>
        /// OAuth client id secret to use
        /// </summary>
        [XmlAttribute("secret")]
        public string ClientSecret { get; set; }

        /// <summary>
        /// OAuth request scope to use, if any
        /// </summary>
        [XmlAttribute("scope")]
        public string Scope { get; set; }

        /// <summary>
        /// Http URI of the authentication service
        /// </summary>
        [XmlAttribute("uri")]
        public string AccessTokenURI { get; set; }

        /// <summary>
        /// Http headers to include in request
        /// </summary>
        [XmlArray("headers")]
        [XmlArrayItem("hd")]
        public List<HeaderInfo> Headers { get; set; }

        /// <summary>
        /// Determine if authusername should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAuthUserName()
        {
            // The user name is written to XML only for the styles that use one: HTTP Basic and the
            // OAuth password grant.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.HttpBasic:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Determine if clientid should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeClientID()
        {
            // The client ID is written only for the two OAuth grant styles.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Determine if clientsecret should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeClientSecret()
        {
            // The secret is written only for the two OAuth grant styles; under any other style it
            // is left out of the XML even if the property holds a value.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Determine if scope should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeScope()
        {
            // The scope is written only for the two OAuth grant styles.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Determine if AccessTokenURI should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeAccessTokenURI()
        {
            // Ethos authentication also needs a token URI; createAuthenticator appends it to the
            // base URI.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                case RESTAuthenticationStyle.EthosAuthentication:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Determine if clientauth should be serialized into xml out
        /// </summary>
        /// <returns></returns>
        public bool ShouldSerializeClientAuthentication()
        {
            // The placement of the client credentials only matters for the OAuth styles.
            bool shouldSer = false;

            switch (AuthenticationStyle)
            {
                case RESTAuthenticationStyle.OAuthClientCredentialGrant:
                case RESTAuthenticationStyle.OAuthPasswordCredentialGrant:
                    shouldSer = true;
                    break;
            }

            return shouldSer;
        }

        /// <summary>
        /// Clear out everything
        /// </summary>
        public void Clear()
        {
            // AuthenticationStyle and Headers are left as they are; only the credential fields and
            // their placement are reset.
            ClientAuthentication = ClientAuthentication.None;
            // These are set to empty strings rather than null.
            AccessTokenURI =
            ClientID =
            ClientSecret =
            Scope =
            AuthUserName = string.Empty;
        }

        /// <summary>
        /// Clone this object
        /// </summary>
        /// <returns></returns>
        public AuthenticationInfo Clone()
        {
            // The new object shares the same Headers list, so adding or removing a header on the
            // clone also changes the original.
            return new AuthenticationInfo()
            {
                AccessTokenURI = AccessTokenURI,
                AuthenticationStyle = AuthenticationStyle,
                AuthUserName = AuthUserName,
                ClientAuthentication = ClientAuthentication,
                ClientID = ClientID,
                ClientSecret = ClientSecret,
                Scope = Scope,
                Headers = Headers
            };
        }
    }
}

/*
 * Obtains security tokens and turns them into claims identities or XML strings. On the STS path,
 * authenticateWithSTS reads and caches the ADFS settings through getConfiguration, asks the
 * WS-Trust endpoint to issue a bearer token, and returns null on any failure; the public STS
 * methods then either write that token out as XML or validate it. Incoming XML, from a string or
 * from the current request's SOAP header, is parsed by processXmlToToken and then validated. The
 * thread-principal path writes the bootstrap token back out. Shared state is static and built
 * lazily on first use, and all logging goes through the optional WriteToLog callback.
 */
namespace Meldanix.Authentication.ADFS
{
    using Meldanix.Authentication.Configuration;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IdentityModel.Configuration;
    using System.IdentityModel.Protocols.WSTrust;
    using System.IdentityModel.Selectors;
    using System.IdentityModel.Services;
    using System.IdentityModel.Services.Configuration;
    using System.IdentityModel.Tokens;
    using System.IO;
    using System.Net;
    using System.Security.Claims;
    using System.Security.Cryptography.X509Certificates;
    using System.ServiceModel;
    using System.ServiceModel.Channels;
    using System.ServiceModel.Security;
    using System.Text;
    using System.Threading;
    using System.Web;
    using System.Xml;

    public class TokenHelper
    {
        /// <summary>
        /// Name of the SOAP header that getBootStrapTokenFromSoapEnvelope reads the token XML from;
        /// internal, so other code in the assembly can send or read the same header.
        /// </summary>
        internal const string BOOTSTRAP_TOKEN = "BootstrapToken";

        #region Delegates

        /// <summary>
        /// Logging callback that every public method accepts; it receives the name of the method
        /// doing the logging and the message, and may be null, in which case writeToLog drops the
        /// message.
        /// </summary>
        public delegate void WriteToLog(string methodName, string message);
        #endregion Delegates

        #region Fields (6)

        /// <summary>
        /// Backing fields for the lazy properties below: each is filled on its first read and then
        /// reused for the life of the process.
        /// </summary>
        private static SecurityTokenServiceConfiguration _secConfig;
        private static FederationConfiguration _fedConfig;
        private static SecurityTokenResolver _serviceTokenResolver;
        private static SecurityTokenHandlerCollection _securityTokenHandlers;
        /// <summary>
        /// The ADFS settings that getConfiguration last read; once configurationValidated is true
        /// this same object is returned without being read again.
        /// </summary>
        private static AdfsElement configuration;
        /// <summary>
        /// Becomes true only when every check in getConfiguration passes; while it is false, each
        /// call reads AuthenticationConfigurationSection.Current.AdfsConfig again and reruns all
        /// the checks.
        /// </summary>
        private static bool configurationValidated;

        #endregion Fields (6)

        #region Properties (4)

        private static SecurityTokenServiceConfiguration securityTokenServiceConfig
        {
            get
            {
                // Passing true makes the constructor load the identity settings from the
                // application's configuration file; these loaded handlers are the ones that
                // validate tokens.
                return _secConfig ?? (_secConfig = new SecurityTokenServiceConfiguration(true));
            }
        }

        private static FederationConfiguration federationConfig
        {
            get
            {
                // Also loaded from the configuration file; it is read here only for its service
                // certificate, which serviceTokenResolver uses.
                return _fedConfig ?? (_fedConfig = new FederationConfiguration(true));
            }
        }

        private static SecurityTokenResolver serviceTokenResolver
        {
            get
            {
                if (_serviceTokenResolver == null)
                {
                    // Wraps the service certificate in a one-element read-only list so that the
                    // encrypted-token handler can find the key it needs to decrypt; false turns
                    // off matching by local id.
                    _serviceTokenResolver = SecurityTokenResolver.CreateDefaultSecurityTokenResolver(new List<SecurityToken>(1) { new X509SecurityToken(TokenHelper.federationConfig.ServiceCertificate) }.AsReadOnly(), false);
                }
                return _serviceTokenResolver;
            }
        }

        private static SecurityTokenHandlerCollection securityTokenHandlers
        {
            get
            {
                // The framework's default handler set, not the configured one; processXmlToToken
                // uses it only to recognise and read the XML, and validation afterwards uses
                // securityTokenServiceConfig's handlers.
                return _securityTokenHandlers ?? (_securityTokenHandlers = SecurityTokenHandlerCollection.CreateDefaultSecurityTokenHandlerCollection());
            }
        }

        #endregion Properties (4)

        #region Methods (14)

        #region Public methods
        /// <summary>
        /// Returns the issued token as XML text, or null when authenticateWithSTS failed or the
        /// configuration was invalid.
        /// </summary>
        public static string GetBootStrapTokenFromSTS(string userName, string password, WriteToLog writeLog)
        {
            SecurityToken stsToken = authenticateWithSTS(userName, password, writeLog);

            GenericXmlSecurityToken generic;

            // A GenericXmlSecurityToken already carries its XML, so that XML is returned verbatim;
            // any other token is serialized by convertSecurityTokenToString, and a null token
            // stays null.
            string token = (generic = (stsToken as GenericXmlSecurityToken)) != null ?
                generic.TokenXml.OuterXml
                : stsToken != null ? convertSecurityTokenToString(stsToken) : null;

            // Logged even when no token came back; the id part of the message is left out in that
            // case.
            writeToLog(writeLog, "GetBootStrapTokenFromSTS", "Token obtained from STS" + (stsToken != null ? " with id " + stsToken.Id : string.Empty) + ".");

            return token;
        }
        /// <summary>
        /// Returns string.Empty rather than null when there is no bootstrap token, unlike the STS
        /// methods.
        /// </summary>
        public static string GetBootStrapTokenFromThreadPrincipal(bool encodeAsBase64, WriteToLog writeLog)
        {
            SecurityToken bootStrapToken = getBootStrapTokenFromIdentity(writeLog);
            if (bootStrapToken == null)
            {
                return string.Empty;
            }

            string bootStrapTokenString = convertSecurityTokenToString(bootStrapToken);
            // Encodes the UTF-8 bytes as base64; GetClaimsFromSamlToken with decodeBase64 set to
            // true reverses this exactly.
            bootStrapTokenString = encodeAsBase64 ? Convert.ToBase64String(Encoding.UTF8.GetBytes(bootStrapTokenString)) : bootStrapTokenString;
            return bootStrapTokenString;
        }

        /// <summary>
        /// Decodes the input if asked, parses it, and validates it into identities. Invalid base64
        /// makes Convert.FromBase64String throw FormatException. XML that no handler can read gives
        /// null, and a failure to read or validate propagates to the caller.
        /// </summary>
        public static ClaimsIdentityCollection GetClaimsFromSamlToken(string saml, bool decodeBase64, WriteToLog writeLog)
        {
            if (decodeBase64)
            {
                saml = Encoding.UTF8.GetString(Convert.FromBase64String(saml));
                writeToLog(writeLog, "GetClaimsFromSamlToken", "Token decoded from base64.");
            }
            else
            {
                writeToLog(writeLog, "GetClaimsFromSamlToken", "Token received.");
            }
            var token = processXmlToToken(saml, writeLog);

            return processTokenToClaimsIdentityCollection(token, writeLog);
        }

        /// <summary>
        /// Needs a current HttpContext whose request body is a SOAP envelope. It validates directly
        /// instead of calling processTokenToClaimsIdentityCollection, so it writes no verbose trace
        /// line.
        /// </summary>
        public static ClaimsIdentityCollection GetClaimsFromSoapHeader(WriteToLog writeLog)
        {
            SecurityToken bootstrapToken = null;
           
            //We have received a request via a SOAP header from the website
            bootstrapToken = getBootStrapTokenFromSoapEnvelope(writeLog);

            // Null when the header is missing or blank, or when no default handler recognises its
            // XML.
            if (bootstrapToken == null) { return null; }


            return new ClaimsIdentityCollection(TokenHelper.securityTokenServiceConfig.SecurityTokenHandlers.ValidateToken(bootstrapToken));
        }
        /// <summary>
        /// Validates whatever authenticateWithSTS returns; a null token, meaning any failure there,
        /// gives a null result.
        /// </summary>
        public static ClaimsIdentityCollection GetClaimsFromSTS(string userName, string password, WriteToLog writeLog)
        {
            return processTokenToClaimsIdentityCollection(authenticateWithSTS(userName, password, writeLog), writeLog);
        }
        #endregion Public methods
        #region private methods
        /// <summary>
        /// Every exception thrown inside the try block is logged and turned into null, including
        /// those from reading the configuration, building the channel and the Issue call. Callers
        /// therefore get no exception from here, only a null token.
        /// </summary>
        private static SecurityToken authenticateWithSTS(string userName, string password, WriteToLog writeLog)
        {
            try
            {
                writeToLog(writeLog, "authenticateWithSTS", "Entering WS-Trust code.");

                var adfsConfig = getConfiguration(writeLog);

                // A null here means that a configuration check failed; getConfiguration has
                // already logged which check it was.
                if (adfsConfig == null)
                {
                    return null;
                }

                var address = new EndpointAddress(adfsConfig.ADFSEndpointAddress);
                writeToLog(writeLog, "authenticateWithSTS", "Using ADFS address: " + address.ToString());

                var securityMode = adfsConfig.SecurityMode;
                writeToLog(writeLog, "authenticateWithSTS", "Creating binding using Sec Mode: " + securityMode.ToString());

                var binding = new CustomWindowsWSTrustBinding(securityMode);
                writeToLog(writeLog, "authenticateWithSTS", "Creating channel factory using binding: " + binding.ToString());

                // The using block disposes the factory even if a later step throws, but the
                // explicit Close calls near the end run only on success.
                using (var trustChannelFactory = new WSTrustChannelFactory(binding, address))
                {
                    trustChannelFactory.TrustVersion = adfsConfig.TrustVersion;
                    // getConfiguration has already rejected a null TrustVersion; this check tests
                    // the value as it was actually set on the factory.
                    if (trustChannelFactory.TrustVersion == null)
                    {
                        writeToLog(writeLog, "authenticateWithSTS", "Trust version was null cannot obtain token");

                        return null;
                    }
                    else
                    {
                        writeToLog(writeLog, "authenticateWithSTS", "Using trust version: " + trustChannelFactory.TrustVersion.Namespace.Value);
                    }

                    // Choice of credentials: the caller's name and password when both are
                    // non-empty; otherwise the configured pair when its username has
                    // non-whitespace text; otherwise the factory's Windows credential is left
                    // unchanged. For example, user "bob" with an empty password falls through to
                    // the configured pair.
                    if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
                    {
                        writeToLog(writeLog, "authenticateWithSTS", "Using provided username '" + userName + "'");

                        trustChannelFactory.Credentials.Windows.ClientCredential.UserName = userName;
                        trustChannelFactory.Credentials.Windows.ClientCredential.Password = password;
                    }
                    else if (!string.IsNullOrWhiteSpace(adfsConfig.SpecifiedCredentials.Username))
                    {
                        writeToLog(writeLog, "authenticateWithSTS", "Using hard coded username '" + adfsConfig.SpecifiedCredentials.Username + "'");

                        trustChannelFactory.Credentials.Windows.ClientCredential.UserName = adfsConfig.SpecifiedCredentials.Username;
                        trustChannelFactory.Credentials.Windows.ClientCredential.Password = adfsConfig.SpecifiedCredentials.Password;
                    }

                    // An Issue request scoped to the configured AppliesTo. The bearer key type
                    // asks for a token with no proof key, so anyone who presents it is accepted by
                    // whoever trusts it.
                    var rst = new RequestSecurityToken("http://schemas.microsoft.com/idfx/requesttype/issue");
                    rst.AppliesTo = new System.IdentityModel.Protocols.WSTrust.EndpointReference(adfsConfig.AppliesTo);
                    rst.KeyType = "http://schemas.microsoft.com/idfx/keytype/bearer";

                    // The raw channel is kept in its own variable so that it can be closed after
                    // the wrapper's Issue call returns.
                    var rawTrustChannel = (WSTrustChannel)trustChannelFactory.CreateChannel();
                    var denlTrustChannel = new CustomWSTrustChannel(rawTrustChannel);

                    // Only user names appear in this message, never passwords.
                    writeToLog(writeLog, "authenticateWithSTS", "Making Issue call with System.Net.CredentialCache.DefaultNetworkCredentials: " +
                        (CredentialCache.DefaultNetworkCredentials != null ? CredentialCache.DefaultNetworkCredentials.UserName : " null") + 
                        "\ntrustChannelFactory.Credentials.Windows.ClientCredential: " + 
                        (trustChannelFactory.Credentials.Windows.ClientCredential != null ? trustChannelFactory.Credentials.Windows.ClientCredential.UserName : " null"));
                    RequestSecurityTokenResponse rstr;
                    SecurityToken issuedSecurityToken = denlTrustChannel.Issue(rst, out rstr);


                    writeToLog(writeLog, "authenticateWithSTS", "RequestSecurityTokenResponse received" +
                        (issuedSecurityToken != null ? " for token with id " + issuedSecurityToken.Id : string.Empty) + ".");

                    ((ICommunicationObject)rawTrustChannel).Close();
                    rawTrustChannel = null;
                    trustChannelFactory.Close();
                    return issuedSecurityToken;
                }
            }
            catch (Exception e)
            {
                writeToLog(writeLog, "authenticateWithSTS", "Exception:\n" + e.ToString());

                return null;
            }
        }

        /// <summary>
        /// Follows Thread.CurrentPrincipal to its primary identity, then to its BootstrapContext,
        /// then to the context's SecurityToken, and logs and returns null at the first link that is
        /// missing. Identities other than principal.Identity are not looked at. A context that
        /// holds only the token text has a null SecurityToken, so it also ends in null here.
        /// </summary>
        private static SecurityToken getBootStrapTokenFromIdentity(WriteToLog writeLog)
        {
            writeToLog(writeLog, "getBootStrapTokenFromIdentity", "Entering getBootStrapTokenFromIdentity.");
            var principal = Thread.CurrentPrincipal as ClaimsPrincipal;
            if (principal == null)
            {
                writeToLog(writeLog, "getBootStrapTokenFromIdentity", "Current principal was null.");
                return null;
            }

            var identity = principal.Identity as ClaimsIdentity;

            if (identity == null)
            {
                writeToLog(writeLog, "getBootStrapTokenFromIdentity", "Identity on current principal was null.");
                return null;
            }


            var context = identity.BootstrapContext as BootstrapContext;
            if (context == null)
            {
                writeToLog(writeLog, "getBootStrapTokenFromIdentity", "BootstrapContext on current identity was null.");
                return null;
            }

            var token = context.SecurityToken;

            if (token == null)
            {
                writeToLog(writeLog, "getBootStrapTokenFromIdentity", "SecurityToken on bootstrap context was null.");
                return null;
            }

            return token;
        }

        private static SecurityToken getBootStrapTokenFromSoapEnvelope(WriteToLog writeLog)
        {
            writeToLog(writeLog, "getBootstrapTokenFromSoapEnvelope", "Reading token from SOAP header.");
            // Reads HttpContext.Current's request input stream, so it works only while an HTTP
            // request is being handled.
            var envelope = new SoapEnvelope(HttpContext.Current.Request.InputStream);

            var bootstrapTokenString = envelope.GetHeaderValue(BOOTSTRAP_TOKEN);

            // A blank or whitespace header returns null before any XML parsing.
            if(string.IsNullOrWhiteSpace(bootstrapTokenString))
            {
                writeToLog(writeLog, "getBootstrapTokenFromSoapEnvelope", "Bootstrap Token is empty");
                return null;
            }


            return processXmlToToken(bootstrapTokenString, writeLog);
        }
        /// <summary>
        /// Offers the same reader to each default handler in collection order; the first handler
        /// whose CanReadToken accepts it reads the token, and no later handler is tried. Returns
        /// null when no handler recognises the XML, and rethrows when the chosen handler fails to
        /// read it.
        /// </summary>
        private static SecurityToken processXmlToToken(string saml, WriteToLog writeLog)
        {
            writeToLog(writeLog, "processXmlToToken", "Processing token XML.");            
            using (XmlReader xmlReader = XmlReader.Create(new StringReader(saml)))
            {                
                foreach (SecurityTokenHandler handler in securityTokenHandlers)
                {
                    writeToLog(writeLog, "processXmlToToken", "Checking if " + handler.ToString() + " can read the token.");
                    if (handler.CanReadToken(xmlReader))
                    {
                        writeToLog(writeLog, "processXmlToToken", handler.ToString() + " can read the token.");
                        
                        // When the configuration turns certificate validation off, the chosen
                        // handler is set to skip certificate checks. The handler collection is
                        // cached, so this setting stays in effect for later calls.
                        if (TokenHelper.securityTokenServiceConfig.CertificateValidationMode == X509CertificateValidationMode.None)
                        {
                            handler.Configuration.CertificateValidator = X509CertificateValidator.None;
                        }

                        // Only the encrypted-token handler needs the service certificate resolver,
                        // which it uses to decrypt before the inner token is read.
                        if (handler is EncryptedSecurityTokenHandler)
                        {
                            handler.Configuration.ServiceTokenResolver = TokenHelper.serviceTokenResolver;
                        }

                        try
                        {
                            SecurityToken token = handler.ReadToken(xmlReader);
                            writeToLog(writeLog, "processXmlToToken", "Token has been successfully read.");

                            return token;
                        }
                        catch(Exception e)
                        {
                            // Exception details are logged only at Verbose trace level; in every
                            // case the exception propagates with its original stack, because the
                            // bare throw is used.
                            if(AuthenticationConfigurationSection.Current.Logging.Trace.Level == TraceLevel.Verbose)
                            {
                                StringBuilder traceMessage = new StringBuilder();
                                traceMessage.AppendLine("Error occured processing token.");
                                addExceptionToStringBuilder(e, traceMessage);
                                writeToLog(writeLog, "processXmlToToken", traceMessage.ToString());
                            }

                            throw;
                        }
                        
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Validates with the handlers loaded from the configuration file rather than the default
        /// set used for parsing, so the configured settings govern validation. A null token gives
        /// null, and validation errors propagate to the caller.
        /// </summary>
        private static ClaimsIdentityCollection processTokenToClaimsIdentityCollection(SecurityToken token, WriteToLog writeLog)
        {
            if (token == null) { return null;}
            if(AuthenticationConfigurationSection.Current.Logging.Trace.Level == TraceLevel.Verbose)
            {
                // Writes to System.Diagnostics.Trace, not to the writeLog callback.
                Trace.Write("Processing token of type " + token.GetType().Name + " with id " + token.Id);
            }

            return new ClaimsIdentityCollection(TokenHelper.securityTokenServiceConfig.SecurityTokenHandlers.ValidateToken(token));

        }

        /// <summary>
        /// Serializes the token with the default handlers of a freshly built
        /// SecurityTokenServiceConfiguration that loads nothing from the configuration file. The
        /// writer is disposed before the builder is read, which flushes any buffered output into
        /// it.
        /// </summary>
        private static string convertSecurityTokenToString(SecurityToken token)
        {
            StringBuilder tokenString = new StringBuilder();
            using (var writer = XmlWriter.Create(tokenString))
            {
                var sctSerializer = new SecurityTokenServiceConfiguration();
                sctSerializer.SecurityTokenHandlers.WriteToken(writer, token);
            }

            return tokenString.ToString();
        }

        /// <summary>
        /// On each call until the checks pass, it runs all four checks and logs every one that
        /// fails instead of stopping at the first. Any failure returns null and leaves
        /// configurationValidated false. For example, a blank AppliesTo together with SecurityMode
        /// None writes two log lines and returns null. After one successful pass, the cached object
        /// is returned and changes to the configuration are not seen.
        /// </summary>
        private static AdfsElement getConfiguration(WriteToLog writeLog)
        {
            if (!configurationValidated)
            {
                configuration = AuthenticationConfigurationSection.Current.AdfsConfig;
                bool valid = true;
                if(string.IsNullOrWhiteSpace(configuration.ADFSEndpointAddress))
                {
                    writeToLog(writeLog, "getConfiguration", "Configuration did not have a valid ADFSEnpointAddress");

                    valid = false;
                }

                if (string.IsNullOrWhiteSpace(configuration.AppliesTo))
                {
                    writeToLog(writeLog, "getConfiguration", "Configuration did not have a valid AppliesTo");

                    valid = false;
                }

                if (configuration.SecurityMode == SecurityMode.None)
                {
                    writeToLog(writeLog, "getConfiguration", "Configuration has SecurityMode set to None");

                    valid = false;
                }

                if (configuration.TrustVersion == null)
                {
                    writeToLog(writeLog, "getConfiguration", "Configuration did not have a valid TrustVersion");
                    valid = false;
                }

                TokenHelper.configurationValidated = valid;

                if (!TokenHelper.configurationValidated)
                {
                    return null;
                }
            }

            return TokenHelper.configuration;
        }

        /// <summary>
        /// Appends the source, message and stack trace, separated by blank lines, and then recurses
        /// into InnerException. A chain of three exceptions therefore gives three blocks, and each
        /// block after the first is headed "Inner Exception found."
        /// </summary>
        private static void addExceptionToStringBuilder(Exception e, StringBuilder sb)
        {
            sb.AppendLine(e.Source);
            sb.AppendLine();
            sb.AppendLine(e.Message);
            sb.AppendLine();
            sb.AppendLine(e.StackTrace);
            if(e.InnerException != null)
            {
                sb.AppendLine();
                sb.AppendLine("Inner Exception found.");
                addExceptionToStringBuilder(e.InnerException, sb);
            }
        }
        /// <summary>
        /// Forwards the message only when a callback was supplied; an exception thrown by the
        /// callback is not caught here.
        /// </summary>
        private static void writeToLog(WriteToLog writeLog, string methodName, string message)
        {
            if (writeLog != null)
            {
                writeLog(methodName, message);
            }
        }
        #endregion private methods

        #endregion Methods (14)
    }
}

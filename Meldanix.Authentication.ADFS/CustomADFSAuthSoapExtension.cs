using Meldanix.Authentication.Configuration;
using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web.Services.Protocols;

namespace Meldanix.Authentication.ADFS
{
    /// <summary>
    /// A soap extension to use bootstrap token authentication.
    /// </summary>
    public class CustomADFSAuthSoapExtension : SoapExtension, IDisposable
    {
        /// <summary>
        /// Each subclass keeps its own pair of static source-name fields, so it logs under its own
        /// event source.
        /// </summary>
        private static string _preferredEventSourceName = "Meldanix.Authentication.ADFS.CustomADFSAuthSoapExtension";
        private static string _eventSourceName;
        private Stream _oldStream;
        private Stream _newStream;
        private bool _disposed;

        /// <summary>
        /// Both login patterns accept either a literal backslash or its URL-encoded form %5c in the
        /// request body.
        /// </summary>
        private static Regex _webClientLoginServiceRegEx = new Regex(@"Login(\\|%5c)Authenticate.+OnBase(\\|%5c)Client", RegexOptions.IgnoreCase);
        private static Regex _canvasLoginServiceRegEx = new Regex(@"desktop(\\|%5c)connect.+OnBase(\\|%5c)desktop", RegexOptions.IgnoreCase);
        private static Regex _encryptedContents = new Regex(@"\<request\s+encryptedContents\=(\'true\'|\""true\"")", RegexOptions.IgnoreCase);
        /// <summary>
        /// Null until the appSettings value is first read; after that the value is cached for this
        /// instance.
        /// </summary>
        private bool? _applyToAllRequests;

        /// <summary>
        /// Gets the name of the preferred event source.
        /// </summary>
        /// <value>
        /// The name of the preferred event source.
        /// </value>
        protected virtual string PreferredEventSourceName => _preferredEventSourceName;

        protected virtual string EventSourceName => _eventSourceName;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomADFSAuthSoapExtension"/> class.
        /// </summary>
        public CustomADFSAuthSoapExtension() { }

        static CustomADFSAuthSoapExtension()
        {
            // Runs once per type before first use. Creating an event source requires
            // administrative rights, hence the fallback below.
            initialize(ref _eventSourceName, _preferredEventSourceName);
        }

        protected static void initialize(ref string eventSourceName, string preferredEventSourceName)
        {
            eventSourceName = preferredEventSourceName;
            try
            {
                if (!EventLog.SourceExists(eventSourceName))
                    EventLog.CreateEventSource(eventSourceName, "Application");
            }
            catch
            {
                // Any failure to check or create the source falls back to the Application source,
                // so logging still has a target.
                eventSourceName = "Application";
            }
        }

        /// <summary>
        /// Copies a stream from one stream into the other.
        /// </summary>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        private void copy(Stream from, Stream to)
        {
            // The reader and writer are left undisposed, because disposing them would close the
            // wrapped stream that the SOAP pipeline still uses.
            TextReader tr = new StreamReader(from);
            TextWriter tw = new StreamWriter(to);
            tw.WriteLine(tr.ReadToEnd());
            tw.Flush();
        }

        /// <summary>
        /// Instantiates an <see cref="SoapEnvelope"/> object.  The envelope, a custom wrapper around <see cref="System.Xml.XmlDocument"/> represents the soap
        /// envelope in xml form.  Adds bootstrap token to a soap header.
        /// </summary>
        /// <param name="message"> The <see cref="SoapMessage"/>.</param>
        private void addCustomAuthHeaders(SoapMessage message)
        {
            SoapEnvelope soapEnvelope;
            // Only outgoing client requests can get the token. All other messages are reparsed and
            // written back unchanged.
            if (message is SoapClientMessage)
            {
                soapEnvelope = new SoapEnvelope(message.Stream);
                //Only apply the bootstrap token to requests that require it
                if (applyToAllRequests() || _webClientLoginServiceRegEx.IsMatch(soapEnvelope.Body) || _canvasLoginServiceRegEx.IsMatch(soapEnvelope.Body) || _encryptedContents.IsMatch(soapEnvelope.Body))
                {
                    try
                    {
                        // If getting the token fails, the failure is logged and the request still
                        // goes out without the header.
                        soapEnvelope.AddHeaderValue("BootstrapToken", GetAuthData());
                    }
                    catch (Exception e)
                    {
                        this.WriteLog("addCustomAuthHeaders", "Exception:\n" + e.ToString());
                    }
                }
            }
            else
            {
                soapEnvelope = new SoapEnvelope(message.Stream);
            }

            // Truncate before writing so no bytes of a longer original envelope remain after the
            // new one, then rewind for the copy that follows.
            _newStream.SetLength(0);
            soapEnvelope.Write(_newStream);
            _newStream.Position = 0;
            this.WriteLog("addCustomAuthHeaders", "envelope written, length: " + soapEnvelope.OuterXml.Length);
        }

        /// <summary>
        /// Gets the applyToAllRequests setting value from the web.config file.  This value determines if all URLs used in background or service
        /// calls should be authenticated by the bootstrap token.
        /// </summary>
        /// <returns>True if the bootstrap token should be appended to all service requests.</returns>
        private bool applyToAllRequests()
        {
            if (!_applyToAllRequests.HasValue)
            {
                try
                {
                    // Set to false before reading. A missing, unparsable or failing setting
                    // therefore leaves false, and Value below has a value.
                    _applyToAllRequests = false;
                    bool result;
                    if (bool.TryParse(ConfigurationManager.AppSettings["applyToAllRequests"], out result))
                    {
                        this.WriteLog("applyToAllRequests", "The setting val: " + result);
                        _applyToAllRequests = result;
                    }
                }
                catch (Exception e)
                {
                    this.WriteLog("applyToAllRequests", "Exception: " + e.ToString());
                }
            }
            return _applyToAllRequests.Value;
        }

        /// <summary>
        /// Gets the authentication token.
        /// </summary>
        /// <value>
        /// The authentication token.
        /// </value>
        protected virtual string GetAuthData()
        {
            try
            {
                // The token comes from the current thread principal. On failure an empty string is
                // returned instead of failing the call.
                string token = TokenHelper.GetBootStrapTokenFromThreadPrincipal(false, new TokenHelper.WriteToLog(this.WriteLog));
                // The token may be null here, in which case its length is logged as 0.
                this.WriteLog("getAuthData", "BootstrapToken retrieved from thread principal, length: " + (token?.Length ?? 0));
                return token;
            }
            catch (Exception e)
            {
                this.WriteLog("getAuthData", "Exception: " + e.ToString());
                return string.Empty;
            }
        }

        protected void WriteLog(string method, string message)
        {
            var log = PreferredEventSourceName + ": " + method + "\n" + message;
            // Tracing is skipped only when the configured trace level is Off.
            Trace.WriteLineIf(AuthenticationConfigurationSection.Current.Logging.Trace.Level != TraceLevel.Off, log);
            if (AuthenticationConfigurationSection.Current.AdfsConfig.LogClientEventsToEventLog)
            {
                try
                {
                    // Event log failures go to trace instead of propagating into the SOAP call.
                    EventLog.WriteEntry(_eventSourceName, log);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }

        #region SoapExtension virtual overrides
        /// <summary>
        /// Chains the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns>The new stream.</returns>
        public override Stream ChainStream(Stream stream)
        {
            // The network stream is kept aside while the pipeline works on the in-memory copy.
            // ProcessMessage moves data between the two.
            _oldStream = stream;
            _newStream = new MemoryStream();
            return _newStream;
        }

        /// <summary>
        /// When overridden in a derived class, allows a SOAP extension to receive the SOAP message.
        /// </summary>
        /// <param name="message">A <see cref="T:System.Web.Services.Protocols.SoapMessage"></see> specifying the location of the SOAP message. </param>
        public override void ProcessMessage(SoapMessage message)
        {
            switch (message.Stage)
            {
                // Incoming data is copied from the network stream into memory and rewound, so the
                // deserializer reads from the start.
                case SoapMessageStage.BeforeDeserialize:
                    this.copy(_oldStream, _newStream);
                    _newStream.Position = 0;
                    break;
                // Outgoing data was serialized into memory. The header is added there before the
                // result is copied to the network stream.
                case SoapMessageStage.AfterSerialize:
                    this.addCustomAuthHeaders(message);
                    this.copy(_newStream, _oldStream);
                    break;
            }
        }

        /// <summary>
        /// When overridden in a derived class, returns an XML Web service for a SOAP extension. (Overrides <see cref="M:System.Web.Services.Protocols.SoapExtension.GetInitializer(System.Type)"></see>.)
        /// </summary>
        /// <param name="serviceType">The <see cref="T:System.Type"></see> of the XML Web service being processed, typically a type derived from <see cref="T:System.Web.Services.Protocols.SoapHttpClientProtocol"></see>.</param>
        /// <returns>
        /// The XML Web service (within an object) for the SOAP extension.
        /// </returns>
        public override object GetInitializer(Type serviceType)
        {
            // No per-service state is kept, so both initializers return null and Initialize does
            // nothing.
            return null;
        }

        /// <summary>
        /// When overridden in a derived class, returns an XML Web service for a SOAP extension. (Overrides <see cref="M:System.Web.Services.Protocols.SoapExtension.GetInitializer(System.Web.Services.Protocols.LogicalMethodInfo,System.Web.Services.Protocols.SoapExtensionAttribute)"></see>.)
        /// </summary>
        /// <param name="methodInfo">The <see cref="T:System.Web.Services.Protocols.LogicalMethodInfo"></see> of the method being processed, which you can use to get the attribute and examine it for attribute custom parameters.</param>
        /// <param name="attribute">The <see cref="T:System.Web.Services.Protocols.SoapExtensionAttribute"></see> for the SOAP extension of this instance.</param>
        /// <returns>
        /// The XML Web service (within an object) for the SOAP extension.
        /// </returns>
        public override object GetInitializer(LogicalMethodInfo methodInfo, SoapExtensionAttribute attribute)
        {
            return null;
        }

        /// <summary>
        /// When overridden in a derived class, initializes the SOAP extension at first use. (Overrides <see cref="M:System.Web.Services.Protocols.SoapExtension.Initialize(System.Object)"></see>.)
        /// </summary>
        /// <param name="initializer">An object containing the XML Web service that the SOAP extension is processing.</param>
        public override void Initialize(object initializer)
        {
            return;
        }
        #endregion

        #region IDisposable Members
        /// <summary>
        /// Releases managed and unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose implementation.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected virtual void Dispose(bool disposing)
        {
            // Runs at most once. Failures while closing the streams are ignored, and _disposed is
            // set only on the disposing path.
            if (_disposed) return;
            if (disposing)
            {
                try
                {
                    if (_oldStream != null) { _oldStream.Dispose(); _oldStream = null; }
                    if (_newStream != null) { _newStream.Dispose(); _newStream = null; }
                }
                catch { }

                _disposed = true;
            }
        }
        #endregion
    }
}

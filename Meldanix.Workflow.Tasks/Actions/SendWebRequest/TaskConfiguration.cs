/*
 * Holds the settings of a web request task and converts them to and from an XML document rooted at
 * Config, which stores the URI, method, request body source, headers, response handling,
 * authentication and proxy. ReadOverride and ConvertFromStudioTaskConfigurationOverride both parse
 * the XML through LoadConfigurationFromXml. Only after that do they fill the selected keyword
 * types, because that step depends on the inherit flag parsed from the XML. WriteOverride and
 * ConvertToStudioTaskConfigurationOverride both build the XML with SaveConfigurationToXml. Header
 * lists are shared with the read-only mechanism, which freezes each HeaderInfo once the
 * configuration becomes read-only.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.Logging;
using Meldanix.Workflow.Configuration;
using Meldanix.Workflow.Shared;
using AuthType = Meldanix.Workflow.Tasks.Actions.SendWebRequest.TaskConfiguration.AuthType;

namespace Meldanix.Workflow.Tasks.Actions.SendWebRequest
{
    public class TaskConfiguration : TaskConfigurationBase
    {
        /// <summary>
        /// Upper-case members such as HTTP are aliases with the same underlying value as Http, so a
        /// switch on the canonical member also handles them.
        /// </summary>
        public enum ProtocolTypeEnum
        {
            Http = 1,
            Https = 2,
            Ftp = 3,
            File = 4,
            HTTP = Http,
            HTTPS = Https,
            FTP = Ftp,
            FILE = File
        }

        /// <summary>
        /// Each alias (GET, Download, RETR, Retrieve and so on) shares the value of its canonical
        /// member. Only the five canonical methods are written to or read from the XML; Unknown is
        /// never written.
        /// </summary>
        public enum MethodTypeEnum
        {
            Unknown = 0,
            Get = 1,
            Put = 2,
            Post = 3,
            Retr = 4, // FTP get file
            Stor = 5,  // FTP put file
            GET = Get,
            POST = Post,
            PUT = Put,
            Download = Retr,
            Upload = Stor,
            RETR = Retr,
            STOR = Stor,
            Retrieve = Retr,
            Store = Stor,
        }

        /// <summary>
        /// CurrentDocument, SpecifiedText and Constant share values with Document and Text.
        /// Override (4) has no case in SaveConfigurationToXml and so writes no request element, and
        /// no XML element loads it.
        /// </summary>
        public enum RequestSettingTypeEnum
        {
            None = 0,
            Property = 1,
            Document = 2,
            Text = 3,
            Override = 4,
            CurrentDocument = Document,
            SpecifiedText = Text,
            // The web request task's name for the specified (constant) text.
            Constant = Text,
        }

        /// <summary>
        /// Specified (3) and Users (4) are separate values, not aliases. In SaveConfigurationToXml
        /// they fall to the default case and are written as Type "None". Loading Type "Users" or
        /// "Specified" maps to UsersCredentials (1) or UseSpecified (2).
        /// </summary>
        public enum AuthType
        {
            None = 0,
            UsersCredentials = 1,
            UseSpecified = 2,
            Specified = 3,
            Users = 4,
            UseCurrentUsersCredentials = UsersCredentials,
            UseSpecifiedCredentials = UseSpecified,
            // Basic authentication with the specified user name and password.
            Basic = UseSpecified,
            // The web request task's names: the default (current) credentials and basic
            // authentication with the specified ones.
            Default = UsersCredentials,
            /// <summary>
            /// BasicAuth points at Basic, which is itself UseSpecified, so all three serialize as
            /// Type "Specified".
            /// </summary>
            BasicAuth = Basic,
        }

        //------------------------------------------------------------------
        // Member variables
        //------------------------------------------------------------------
        #region Member variables

        ProtocolTypeEnum _protocolType;
        MethodTypeEnum _methodType;
        /// <summary>
        /// Chooses the URI source: when true the literal _uri is saved, and when false the property
        /// name in _propertyURI is saved. Only one of the two is written to XML.
        /// </summary>
        bool _useURI;
        string _uri;
        string _propertyURI;

        RequestSettingTypeEnum _requestSettingType;
        string _requestProperty;
        string _requestText;
        /// <summary>
        /// Only meaningful when _requestSettingType is Text, because ParseTokens is written and
        /// read only as an attribute of the Text element.
        /// </summary>
        bool _requestParseTokens = false;

        bool _responseFromProperty;
        string _responsePropertyName;
        bool _responseDocument;
        long _responseDocumentTypeID;
        bool _responseFillDocumentHandles;
        bool _responseInheritAllKeywords;
        bool _responseInheritSelectedKeywords;
        /// <summary>
        /// Filled outside the XML, from the reader or the studio configuration, and only when
        /// _responseInheritSelectedKeywords is true at load time.
        /// </summary>
        IEnumerable<long> _responseInheritKeywordTypes;
        bool _responseMapHeadersToNewDocument;
        long _responseFileTypeID;
        /// <summary>
        /// Any value of zero or less counts as unset. Save writes the KeywordType ID attribute only
        /// when it is greater than zero, so the default -1 leaves no ID in the XML.
        /// </summary>
        long _responseKeywordTypeID;
        string _responseKeywordValue;

        bool _abortProcessingOnFailure;
        bool _allowCookies;
        /// <summary>
        /// Loaded from Settings/KeepAlive, but SaveConfigurationToXml writes that element from a
        /// fixed value rather than from this field.
        /// </summary>
        bool _keepAlive;
        AuthType _authenticationType;
        string _authenticationUserName;
        string _authenticationPassword;
        string _authenticationDomain;
        bool _useSpecificProxyServer;
        bool _useProxyCredentials;
        string _proxyServerName;
        string _proxyUserName;
        string _proxyPassword;
        string _proxyDomain;

        /// <summary>
        /// Both header lists start empty rather than null. SaveHeadersConfiguration iterates them
        /// directly, and LoadConfigurationFromXml replaces them with new lists on every load.
        /// </summary>
        List<HeaderInfo> _requestHeaderList = new List<HeaderInfo>();
        List<HeaderInfo> _responseHeaderList = new List<HeaderInfo>();

        #endregion

        /// <summary>
        /// These defaults stay in place for every XML element that is missing at load time.
        /// LoadConfigurationFromXml only overwrites fields whose nodes are present, apart from the
        /// two header lists.
        /// </summary>
        public TaskConfiguration()
        {
            // initialize the defaults
            _protocolType = ProtocolTypeEnum.Http;
            _methodType = MethodTypeEnum.Get;
            _useURI = true;
            _requestSettingType = RequestSettingTypeEnum.None;
            _requestParseTokens = false;
            _responseFromProperty = false;
            _responseDocument = false;
            _responseDocumentTypeID = 0;
            _responseFileTypeID = 0;
            _responseKeywordTypeID = -1;
            _responseInheritAllKeywords = false;
            _responseInheritSelectedKeywords = false;
            _responseFillDocumentHandles = false;
            _responseMapHeadersToNewDocument = false;
            _abortProcessingOnFailure = false;
            _allowCookies = false;
            _keepAlive = false;
            _authenticationType = AuthType.None;
            _useSpecificProxyServer = false;
            _useProxyCredentials = false;
        }

        public ProtocolTypeEnum Protocol
        {
            get { return _protocolType; }
            set { SetField(ref _protocolType, value); }
        }

        public MethodTypeEnum Method
        {
            get { return _methodType; }
            set { SetField(ref _methodType, value); }
        }

        public bool UseURI
        {
            get { return _useURI; }
            set { SetField(ref _useURI, value); }
        }

        public string URI
        {
            get { return _uri; }
            set { SetField(ref _uri, value); }
        }

        public string PropertyURI
        {
            get { return _propertyURI; }
            set { SetField( ref _propertyURI, value); }
        }

        // Request

        public RequestSettingTypeEnum RequestSettingType
        {
            get { return _requestSettingType; }
            set { SetField( ref _requestSettingType, value); }
        }

        public string RequestProperty
        {
            get { return _requestProperty; }
            set { SetField(ref _requestProperty,value); }
        }

        public string RequestText
        {
            get { return _requestText; }
            set { SetField( ref _requestText, value); }
        }

        public bool RequestParseTokens
        {
            get { return _requestParseTokens; }
            set { SetField( ref _requestParseTokens, value); }
        }

        // Response

        public bool ResponseFromProperty
        {
            get { return _responseFromProperty; }
            set { SetField( ref _responseFromProperty, value); }
        }

        public string ResponsePropertyName
        {
            get { return _responsePropertyName; }
            set { SetField(ref _responsePropertyName, value); }
        }

        public bool ResponseDocument
        {
            get { return _responseDocument; }
            set { SetField( ref _responseDocument, value); }
        }


        public long ResponseDocumentTypeID
        {
            get { return _responseDocumentTypeID; }
            set { SetField( ref _responseDocumentTypeID, value); }
        }

        public long ResponseFileTypeID
        {
            get { return _responseFileTypeID; }
            set { SetField( ref _responseFileTypeID, value); }
        }

        /// <summary>
        /// Assigning a new list while the configuration is already read-only freezes each header in
        /// it. Headers added to the list later are not frozen by this setter.
        /// </summary>
        public List<HeaderInfo> RequestHeaders
        {
            get { return _requestHeaderList; }
            set
            {
                SetField( ref _requestHeaderList, value);
                if (IsReadOnly && _requestHeaderList != null)
                {
                    MakeReadOnly(_requestHeaderList);
                }
            }
        }

        /// <summary>
        /// Same rule as RequestHeaders: a list assigned to a read-only configuration has each of
        /// its HeaderInfo items made read-only.
        /// </summary>
        public List<HeaderInfo> ResponseHeaders
        {
            get { return _responseHeaderList; }
            set
            {
                SetField( ref _responseHeaderList, value);
                if (IsReadOnly && _responseHeaderList != null)
                {
                    MakeReadOnly(_responseHeaderList);
                }
            }
        }

        public AuthType AuthenticationType
        {
            get { return _authenticationType; }
            set { SetField(ref _authenticationType, value); }
        }

        public bool UseSpecificProxyServer
        {
            get { return _useSpecificProxyServer; }
            set { SetField( ref _useSpecificProxyServer, value); }
        }

        public bool UseProxyCredentials
        {
            get { return _useProxyCredentials; }
            set { SetField(ref _useProxyCredentials, value); }
        }

        public long ResponseKeywordTypeID
        {
            get { return _responseKeywordTypeID; }
            set { SetField(ref _responseKeywordTypeID, value); }
        }

        public string ResponseKeywordValue
        {
            get { return _responseKeywordValue; }
            set { SetField(ref _responseKeywordValue, value); }
        }

        public bool ResponseInheritAllKeywords
        {
            get { return _responseInheritAllKeywords; }
            set { SetField(ref _responseInheritAllKeywords, value); }
        }

        public bool ResponseInheritSelectedKeywords
        {
            get { return _responseInheritSelectedKeywords; }
            set { SetField(ref _responseInheritSelectedKeywords, value); }
        }

        /// <summary>
        /// Holds keyword type IDs rather than XML data. It may be a deferred LINQ query when set
        /// from ConvertFromStudioTaskConfigurationOverride, and it is enumerated again each time it
        /// is consumed.
        /// </summary>
        public IEnumerable<long> ResponseInheritKeywordTypes
        {
            get
            { 
                return _responseInheritKeywordTypes;
            }
            set
            {
                SetField( ref _responseInheritKeywordTypes, value); 
            }
        }

        public bool ResponseFillDocumentHandles
        {
            get { return _responseFillDocumentHandles; }
            set { SetField(ref _responseFillDocumentHandles, value); }
        }

        public bool ResponseMapHeadersToNewDocument
        {
            get { return _responseMapHeadersToNewDocument; }
            set { SetField(ref _responseMapHeadersToNewDocument, value); }
        }

        public bool AllowCookies
        {
            get { return _allowCookies; }
            set { SetField(ref _allowCookies, value); }
        }

        /// <summary>
        /// Backed by _abortProcessingOnFailure, which is saved as the AbortProcessingOnFailure
        /// element under Settings.
        /// </summary>
        public bool BreakProcessingOnFailure
        {
            get { return _abortProcessingOnFailure; }
            set { SetField(ref _abortProcessingOnFailure, value); }
        }

        public string ProxyServerName
        {
            get { return _proxyServerName; }
            set { SetField( ref _proxyServerName, value); }
        }

        public string ProxyUserName
        {
            get { return _proxyUserName; }
            set { SetField( ref _proxyUserName, value); }
        }

        public string ProxyDomain
        {
            get { return _proxyDomain; }
            set { SetField( ref _proxyDomain, value); }
        }

        public string ProxyPassword
        {
            get { return _proxyPassword; }
            set { SetField( ref _proxyPassword, value); }
        }

        public string AuthenticationUserName
        {
            get { return _authenticationUserName; }
            set { SetField( ref _authenticationUserName, value); }
        }

        public string AuthenticationPassword
        {
            get { return _authenticationPassword; }
            set { SetField( ref _authenticationPassword, value); }
        }

        public string AuthenticationDomain
        {
            get { return _authenticationDomain; }
            set { SetField( ref _authenticationDomain, value); }
        }

        /// <summary>
        /// Parses the stored XML first, so that ResponseInheritSelectedKeywords has its saved value
        /// before the keyword type list is fetched.
        /// </summary>
        protected override void ReadOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationReader reader)
        {
            Guard.VerifyArgumentNotNull(reader, "reader");

            ITaskTypeConfigurationInternalReader internalReader = GetReaderAs<ITaskTypeConfigurationInternalReader>(reader);

            XmlDocument configData = new XmlDocument();
            // A null XmlResolver stops XmlDocument from resolving external entities or DTDs
            // referenced by the stored XML.
            configData.XmlResolver = null;
            // Blank or whitespace XML skips parsing entirely, so the constructor defaults, or
            // whatever values the instance already held, remain.
            if (!string.IsNullOrWhiteSpace(reader.GetXml()))
            {
                configData.SecureLoadXml(reader.GetXml());
                LoadConfigurationFromXml(configData);
            }


            // Selected keyword types are fetched only when the flag loaded from XML is set.
            // Otherwise ResponseInheritKeywordTypes keeps its previous value.
            if (this.ResponseInheritSelectedKeywords)
            {
                this.ResponseInheritKeywordTypes = internalReader.GetTaskxKeywordTypes(false);
            }

            this.PropertyBagType = reader.GetPropertyBagType();
        }

        /// <summary>
        /// The XML and the keyword type list are written separately. The list is written whether or
        /// not ResponseInheritSelectedKeywords is set.
        /// </summary>
        protected override void WriteOverride(ITaskConfigurationSerializationContext ctx, ITaskTypeConfigurationWriter writer)
        {
            Guard.VerifyArgumentNotNull(writer, "writer");

            ITaskTypeConfigurationInternalWriter internalWriter = GetWriterAs<ITaskTypeConfigurationInternalWriter>(writer);

            string xml = SaveConfigurationToXml();
            writer.SetXml(xml);
            internalWriter.SetTaskxKeywordTypes(this.ResponseInheritKeywordTypes, false);
            writer.SetPropertyBagType(PropertyBagType);
        }

        /// <summary>
        /// Mirrors ReadOverride for the studio format: it parses the XML, then takes the selected
        /// keyword types from the InheritSelectedKeywordTypes entry.
        /// </summary>
        protected override void ConvertFromStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            string xml = configuration.Xml;

            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument configData = new XmlDocument();
                configData.XmlResolver = null;
                configData.SecureLoadXml(xml);
                LoadConfigurationFromXml(configData);
            }

            if (this.ResponseInheritSelectedKeywords)
            {
                IItemID[] selectedKeywords;
                // If the entry is missing, TryGetValue returns false and
                // ResponseInheritKeywordTypes is left unchanged.
                if (configuration.TryGetValue(TaskConfigurationConstants.InheritSelectedKeywordTypes, out selectedKeywords))
                {
                    // Select is deferred, so the IDs are projected from selectedKeywords each time
                    // the sequence is enumerated, not at assignment.
                    ResponseInheritKeywordTypes =
                        selectedKeywords.Select(o => o.ID);
                }
            }
        }

        /// <summary>
        /// Writes the same XML as WriteOverride and stores the keyword type IDs as KeywordType item
        /// IDs under the shared constant key.
        /// </summary>
        protected override void ConvertToStudioTaskConfigurationOverride(ITaskConfigurationSerializationContext ctx, ITaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(ctx, "ctx");
            Guard.VerifyArgumentNotNull(configuration, "configuration");

            configuration.Xml = SaveConfigurationToXml();
            configuration.Set(
                TaskConfigurationConstants.InheritSelectedKeywordTypes, 
                ctx.ItemID.Create(IDType.KeywordType, ResponseInheritKeywordTypes));
        }

        /// <summary>
        /// Builds the element tree Config/URI(Protocol, URI or Property), Config/Method,
        /// Config/Request, Config/Response and Config/Settings, and returns its OuterXml. The root
        /// gets no type attribute, so LoadConfigurationFromXml accepts the result.
        /// </summary>
        private string SaveConfigurationToXml()
        {
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;

            XmlNode spWebRequest = xmlDoc.CreateNode(XmlNodeType.Element,"Config","");
            xmlDoc.AppendChild(spWebRequest);

            // URI

            XmlElement spURI = xmlDoc.CreateElement("URI");
            spWebRequest.AppendChild(spURI);

            XmlElement spProtocol = xmlDoc.CreateElement("Protocol");
            spURI.AppendChild(spProtocol);
            // Protocol is written in lower case and read back case-insensitively. A value outside
            // the four cases leaves the Protocol element empty.
            switch (_protocolType)
            {
                case ProtocolTypeEnum.Http:
                    spProtocol.InnerText = "http";
                    break;
                case ProtocolTypeEnum.Https:
                    spProtocol.InnerText = "https";
                    break;
                case ProtocolTypeEnum.Ftp:
                    spProtocol.InnerText = "ftp";
                    break;
                case ProtocolTypeEnum.File:
                    spProtocol.InnerText = "file";
                    break;
            }

            // Method sits directly under Config, not under URI, which matches the /Config/Method
            // path used when loading.
            XmlElement spMethod = xmlDoc.CreateElement("Method");
            spWebRequest.AppendChild( spMethod);
            // Unknown or any other value matches no case and leaves Method empty, so loading it
            // keeps the default Get.
            switch (_methodType)
            {
                case MethodTypeEnum.Get:
                    spMethod.InnerText = "GET";
                    break;
                case MethodTypeEnum.Put:
                    spMethod.InnerText = "PUT";
                    break;
                case MethodTypeEnum.Post:
                    spMethod.InnerText = "POST";
                    break;
                case MethodTypeEnum.Retr:
                    spMethod.InnerText = "RETR";
                    break;
                case MethodTypeEnum.Stor:
                    spMethod.InnerText = "STOR";
                    break;
            }

            // Remaining configuration data is param specific.
            if (_useURI) // user manually entered URI
            {
                // The nested element is also named URI, which gives the path /Config/URI/URI that
                // LoadConfigurationFromXml reads.
                XmlElement spURL = xmlDoc.CreateElement("URI");
                spURI.AppendChild(spURL);
                spURL.InnerText = _uri;
            }
            else  // user chose a property as a source of the URI
            {
                XmlElement spURIProp = xmlDoc.CreateElement("Property");
                spURIProp.InnerText = _propertyURI;
                spURI.AppendChild(spURIProp);
            }

            XmlElement spRequest = xmlDoc.CreateElement("Request");
            spWebRequest.AppendChild(spRequest);
            XmlNode spEntry;
            // Exactly one request child, or none, is written for the setting type. The loader
            // decides the type from which child element exists.
            switch (_requestSettingType)
            {
                case RequestSettingTypeEnum.Property:
                    spEntry = xmlDoc.CreateElement("Property");
                    spEntry.InnerText = _requestProperty;
                    spRequest.AppendChild(spEntry);
                    break;
                case RequestSettingTypeEnum.Document:
                    // Document carries no content; its presence alone marks the request as coming
                    // from the current document.
                    spEntry = xmlDoc.CreateElement("Document");
                    spRequest.AppendChild(spEntry);
                    break;
                case RequestSettingTypeEnum.Text:
                    XmlElement text = xmlDoc.CreateElement("Text");
                    text.InnerText = _requestText;
                    spRequest.AppendChild(text);

                    // ParseTokens is written as lower-case "true" or "false" because the loader
                    // compares it ordinally against "true".
                    text.SetAttribute( "ParseTokens", _requestParseTokens ? "true" : "false" );
                    break;
                case RequestSettingTypeEnum.None:
                    // nothing to do
                    break;
            }

            // Request headers go under Request as HTTPHeaders/HTTPHeader, the path
            // LoadHeadersConfiguration reads with the /Config/Request prefix.
            SaveHeadersConfiguration(xmlDoc, spRequest, _requestHeaderList);

            XmlElement spResponse = xmlDoc.CreateElement("Response");
            spWebRequest.AppendChild( spResponse);
            // The response property and the document type are independent blocks, so both can be
            // written for one response.
            if (_responseFromProperty)
            {
                spEntry = xmlDoc.CreateElement("Property");
                spEntry.InnerText = _responsePropertyName;
                spResponse.AppendChild( spEntry);
            }
            // The DocumentType ID attribute is written whenever _responseDocument is true. On
            // load, the presence of that attribute is what sets _responseDocument back to true.
            if (_responseDocument)
            {
                XmlElement spDocumentType = xmlDoc.CreateElement("DocumentType");
                spResponse.AppendChild( spDocumentType);
                spDocumentType.SetAttribute( "ID", _responseDocumentTypeID.ToString());
                spDocumentType.SetAttribute("FillDocumentHandles", _responseFillDocumentHandles ? "true" : "false");
                spDocumentType.SetAttribute("HeadersMappedToNewDocument", _responseMapHeadersToNewDocument ? "true" : "false");
                spDocumentType.SetAttribute("FileTypeID",_responseFileTypeID.ToString());

                // KeywordType is written only if there is something to store. For example, with an
                // ID of -1 and both inherit flags false it is skipped, so a reload keeps the
                // defaults.
                if (_responseKeywordTypeID > 0 || _responseInheritAllKeywords || _responseInheritSelectedKeywords)
                {
                    XmlElement spKeywordType = xmlDoc.CreateElement("KeywordType");
                    spDocumentType.AppendChild( spKeywordType);

                    if (_responseKeywordTypeID > 0)
                    {
                        spKeywordType.SetAttribute("ID", _responseKeywordTypeID.ToString());
                    }

                    // The keyword value is written even when there is no ID attribute, for example
                    // when only InheritAllKeywords is set.
                    spKeywordType.InnerText = _responseKeywordValue;
                    spKeywordType.SetAttribute("InheritAllKeywords", _responseInheritAllKeywords ? "true" : "false");
                    spKeywordType.SetAttribute("InheritSelectedKeywords", _responseInheritSelectedKeywords ? "true" : "false");
                }
            }

            // Response headers are written through the property getter, which returns the same
            // list as _responseHeaderList.
            SaveHeadersConfiguration(xmlDoc, spResponse, this.ResponseHeaders);

            // Actions specific to SWR object
            XmlElement spSettings = xmlDoc.CreateElement("Settings");
            spWebRequest.AppendChild(spSettings);

            spEntry = xmlDoc.CreateElement("AbortProcessingOnFailure");
            spEntry.InnerText = _abortProcessingOnFailure ? "true" : "false";
            spSettings.AppendChild(spEntry);

            spEntry = xmlDoc.CreateElement("AllowCookies");
            spEntry.InnerText = _allowCookies ? "true" : "false";
            spSettings.AppendChild( spEntry);

            // KeepAlive is written as the fixed text "false".
            spEntry = xmlDoc.CreateElement("KeepAlive");
            spEntry.InnerText = "false";
            spSettings.AppendChild( spEntry);

            XmlElement spAuth = xmlDoc.CreateElement("Authentication");
            spSettings.AppendChild( spAuth);
            // Only the two canonical values, and their aliases, get a specific Type. Specified
            // (3), Users (4) and any unnamed value reach default and are saved as "None".
            switch (_authenticationType)
            {
                case AuthType.UsersCredentials:
                    spAuth.SetAttribute("Type","Users");
                    break;
                case AuthType.UseSpecified:
                    // User name, password and domain are written only for this type. Loading reads
                    // them back only when Type is exactly "Specified".
                    spAuth.SetAttribute( "Type","Specified");

                    spEntry = xmlDoc.CreateElement("UserName");
                    spEntry.InnerText = _authenticationUserName;
                    spAuth.AppendChild(spEntry);

                    spEntry = xmlDoc.CreateElement("Password");
                    spEntry.InnerText = _authenticationPassword;
                    spAuth.AppendChild(spEntry);

                    spEntry = xmlDoc.CreateElement("Domain");
                    spEntry.InnerText = _authenticationDomain;
                    spAuth.AppendChild(spEntry);
                    break;
                case AuthType.None:
                default:
                    spAuth.SetAttribute( "Type","None");
                    break;
            }

            XmlElement spProxy = xmlDoc.CreateElement("Proxy");
            spSettings.AppendChild( spProxy);
            // The server name and credentials are nested: credentials are written only when a
            // specific proxy server is also in use.
            if (_useSpecificProxyServer)
            {
                spEntry = xmlDoc.CreateElement("Server");
                spEntry.InnerText = _proxyServerName;
                spProxy.AppendChild(spEntry);

                if (_useProxyCredentials)
                {
                    // Proxy credentials are stored as attributes of a single Credentials element,
                    // unlike the authentication credentials, which are child elements.
                    XmlElement spCreds = xmlDoc.CreateElement("Credentials");
                    spCreds.SetAttribute("UserName", _proxyUserName);
                    spCreds.SetAttribute("Password", _proxyPassword);
                    spCreds.SetAttribute("Domain", _proxyDomain);
                    spProxy.AppendChild(spCreds);
                }
            }

            return xmlDoc.OuterXml;
        }

        /// <summary>
        /// Writes one HTTPHeader element per header, each with a Mapping child. That child holds
        /// exactly one of Keyword, Property or Value.
        /// </summary>
        private void SaveHeadersConfiguration(XmlDocument xmlDoc, XmlElement spParentElement, List<HeaderInfo> headerList)
        {
            Guard.VerifyArgumentNotNull(xmlDoc, "xmlDoc");
            Guard.VerifyArgumentNotNull(spParentElement, "spParentElement");
            Guard.VerifyArgumentNotNull(headerList, "headerList");

            if (headerList == null)
            {
                return;
            }

            XmlElement spHKElement = xmlDoc.CreateElement("HTTPHeaders");
            spParentElement.AppendChild( spHKElement);

            foreach (HeaderInfo hi in headerList)
            {
                XmlElement keywordElement = xmlDoc.CreateElement("HTTPHeader");
                spHKElement.AppendChild(keywordElement);
                keywordElement.SetAttribute("Name", hi.Name);
                XmlElement mappingElement = xmlDoc.CreateElement("Mapping");
                keywordElement.AppendChild(mappingElement);

                // The order here sets priority: the keyword mapping wins over the property
                // mapping, and a header with neither flag is saved as a literal Value. MappingType
                // is not consulted.
                if (hi.MappedToKeywordType)
                {
                    XmlNode newElement = xmlDoc.CreateElement("Keyword");
                    newElement.InnerText = hi.KeywordTypeID.ToString();
                    mappingElement.AppendChild(newElement);
                }
                else if (hi.MappedToProperty)
                {
                    XmlNode newElement = xmlDoc.CreateElement("Property");
                    newElement.InnerText = hi.PropertyName;
                    mappingElement.AppendChild(newElement);
                }
                else // Literal
                {
                    XmlNode newElement = xmlDoc.CreateElement("Value");
                    newElement.InnerText = hi.ConstantValue;
                    mappingElement.AppendChild(newElement);
                }
            }
        }

        /// <summary>
        /// Fills fields from the XML node by node, and later checks override earlier ones. For
        /// example, if both URI/URI and URI/Property exist, the property wins and _useURI ends
        /// false. Fields whose nodes are absent keep their current values.
        /// </summary>
        public void LoadConfigurationFromXml(XmlDocument xmlDoc)
        {
            Guard.VerifyArgumentNotNull( xmlDoc, "xmlDoc");
            XmlNode xn;

            // Only load the Configuration from the XML if the root node of the Configuration is a SWR action or if there
            // isn't any Configuration
            xn = xmlDoc.SelectSingleNode("/Config/@type");
            // A missing type attribute is accepted. A present one must parse as a number equal to
            // 162, or the method returns with every field unchanged. Convert.ToInt64 throws
            // FormatException on non-numeric text.
            if (xn != null)
            {
                if (Convert.ToInt64(xn.InnerText) != 162L)
                {
                    return;
                }
            }

            // URL
            xn = xmlDoc.SelectSingleNode("/Config/URI/Protocol");
            if (xn != null)
            {
                // Matching ignores case, so "HTTPS" and "https" both select Https. Text that
                // matches none of the four leaves _protocolType as it was.
                if (String.Compare(xn.InnerText, "http", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _protocolType = ProtocolTypeEnum.Http;
                }
                if (String.Compare(xn.InnerText, "https", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _protocolType = ProtocolTypeEnum.Https;
                }
                if (String.Compare(xn.InnerText, "ftp", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _protocolType = ProtocolTypeEnum.Ftp;
                }
                if (String.Compare(xn.InnerText, "file", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _protocolType = ProtocolTypeEnum.File;
                }
            }

            xn = xmlDoc.SelectSingleNode("/Config/Method");
            if (xn != null)
            {
                // Method names are matched without regard to case. An unrecognised method leaves
                // _methodType unchanged, which is Get for a new instance.
                if (String.Compare(xn.InnerText, "GET", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _methodType = MethodTypeEnum.Get;
                }
                if (String.Compare(xn.InnerText, "PUT", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _methodType = MethodTypeEnum.Put;
                }
                if (String.Compare(xn.InnerText, "POST", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _methodType = MethodTypeEnum.Post;
                }
                if (String.Compare(xn.InnerText, "RETR", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _methodType = MethodTypeEnum.Retr;
                }
                if (String.Compare(xn.InnerText, "STOR", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    _methodType = MethodTypeEnum.Stor;
                }
            }

            xn = xmlDoc.SelectSingleNode("/Config/URI/URI");
            if (xn != null)
            {
                _useURI = true;
                _uri = xn.InnerText;
            }
            // Checked after URI/URI, so if both elements exist the property source takes
            // precedence.
            xn = xmlDoc.SelectSingleNode("/Config/URI/Property");
            if (xn != null)
            {
                _useURI = false;
                _propertyURI = xn.InnerText;
            }

            // Request
            xn = xmlDoc.SelectSingleNode("/Config/Request/Property");
            if (xn != null)
            {
                _requestSettingType = RequestSettingTypeEnum.Property;
                _requestProperty = xn.InnerText;
            }
            xn = xmlDoc.SelectSingleNode("/Config/Request/Document");
            if (xn != null)
            {
                _requestSettingType = RequestSettingTypeEnum.Document;
            }
            xn = xmlDoc.SelectSingleNode("/Config/Request/Text");
            if (xn != null)
            {
                _requestSettingType = RequestSettingTypeEnum.Text;
                _requestText = xn.InnerText;
                // Converts lone line feeds to CR LF pairs. For example, "a\nb" becomes "a\r\nb".
                _requestText = EnsureHasCrLfPairs(_requestText);

                // ParseTokens is read only when a Text element exists. The value must be exactly
                // "true", so "True" reads as false.
                xn = xmlDoc.SelectSingleNode("/Config/Request/Text/@ParseTokens");
                if (xn != null)
                {
                    _requestParseTokens = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
                }
            }

            // Reponse
            xn = xmlDoc.SelectSingleNode("/Config/Response/Property");
            if (xn != null)
            {
                _responseFromProperty = true;
                _responsePropertyName = xn.InnerText;
            }

            // Header lists are always replaced with new lists, even when the XML has no headers,
            // so earlier headers never survive a load.
            _requestHeaderList = new List<HeaderInfo>();
            LoadHeadersConfiguration("/Config/Request", xmlDoc, _requestHeaderList);

            // The presence of the DocumentType ID attribute alone turns on response document
            // creation. The other DocumentType attributes are read independently of it.
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@ID");
            if (xn != null)
            {
                _responseDocument = true;
                _responseDocumentTypeID = Convert.ToInt64(xn.InnerText);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@FillDocumentHandles");
            if (xn != null)
            {
                _responseFillDocumentHandles = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@HeadersMappedToNewDocument");
            if (xn != null)
            {
                _responseMapHeadersToNewDocument = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@FileTypeID");
            if (xn != null)
            {
                _responseFileTypeID = Convert.ToInt64(xn.InnerText);
            }
            // The keyword ID is parsed with Convert.ToInt64, so a non-numeric attribute throws
            // FormatException and stops the load.
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@ID");
            if (xn != null)
            {
                _responseKeywordTypeID = Convert.ToInt64(xn.InnerText);
            }
            // InnerText of KeywordType is its keyword value. It is read even when the ID attribute
            // is absent.
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType");
            if (xn != null)
            {
                _responseKeywordValue = xn.InnerText;
            }
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@InheritAllKeywords");
            if (xn != null)
            {
                _responseInheritAllKeywords = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@InheritSelectedKeywords");
            if (xn != null)
            {
                _responseInheritSelectedKeywords = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }

            _responseHeaderList = new List<HeaderInfo>();

            // Response headers are loaded after all DocumentType settings but use the same
            // HTTPHeaders layout as request headers.
            LoadHeadersConfiguration("/Config/Response", xmlDoc, _responseHeaderList);

            // Settings
            xn = xmlDoc.SelectSingleNode("/Config/Settings/AbortProcessingOnFailure");
            // Every Settings boolean is true only for the exact lower-case text "true". Any other
            // text, including "True", sets it false.
            if (xn != null)
            {
                _abortProcessingOnFailure = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Settings/AllowCookies");
            if (xn != null)
            {
                _allowCookies = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Settings/KeepAlive");
            if (xn != null)
            {
                _keepAlive = String.Equals(xn.InnerText, "true", StringComparison.Ordinal);
            }
            xn = xmlDoc.SelectSingleNode("/Config/Settings/Authentication/@Type");
            if (xn != null)
            {
                // Type values are compared case-sensitively. Text other than None, Users or
                // Specified leaves _authenticationType unchanged.
                if (String.Equals(xn.InnerText, "None", StringComparison.Ordinal))
                {
                    _authenticationType = AuthType.None;
                }
                else if (String.Equals(xn.InnerText, "Users", StringComparison.Ordinal))
                {
                    _authenticationType = AuthType.UsersCredentials;
                }
                else if (String.Equals(xn.InnerText, "Specified", StringComparison.Ordinal))
                {
                    _authenticationType = AuthType.UseSpecified;

                    // Credentials are read only within the Specified branch, so a Users
                    // configuration never loads a stored user name or password.
                    xn = xmlDoc.SelectSingleNode("/Config/Settings/Authentication/UserName");
                    if (xn != null)
                    {
                        _authenticationUserName = xn.InnerText;
                    }
                    xn = xmlDoc.SelectSingleNode("/Config/Settings/Authentication/Password");
                    if (xn != null)
                    {
                        _authenticationPassword = xn.InnerText;
                    }
                    xn = xmlDoc.SelectSingleNode("/Config/Settings/Authentication/Domain");
                    if (xn != null)
                    {
                        _authenticationDomain = xn.InnerText;
                    }
                }
            }

            // The presence of a Server element turns on the specific proxy. Credentials are
            // checked separately, without requiring a Server element.
            xn = xmlDoc.SelectSingleNode("/Config/Settings/Proxy/Server");
            if (xn != null)
            {
                _useSpecificProxyServer = true;
                _proxyServerName = xn.InnerText;
            }
            xn = xmlDoc.SelectSingleNode("/Config/Settings/Proxy/Credentials");
            if (xn != null)
            {
                _useProxyCredentials = true;

                // Each attribute is optional. A missing one keeps the field's previous value
                // rather than clearing it.
                XmlNode cn = xn.SelectSingleNode("@UserName");
                if (cn != null)
                {
                    _proxyUserName = cn.InnerText;
                }

                cn = xn.SelectSingleNode("@Password");
                if (cn != null)
                {
                    _proxyPassword = cn.InnerText;
                }

                cn = xn.SelectSingleNode("@Domain");
                if (cn != null)
                {
                    _proxyDomain = cn.InnerText;
                }
            }
        }

        /// <summary>
        /// Builds a HeaderInfo for each HTTPHeader under xpathStart. Headers without a Name
        /// attribute are skipped entirely.
        /// </summary>
        private void LoadHeadersConfiguration(string xpathStart, XmlDocument xmlDoc, List<HeaderInfo> headerList)
        {
            Guard.VerifyArgumentNotNull(xpathStart, "xpathStart");
            Guard.VerifyArgumentNotNull(xmlDoc, "xmlDoc");
            Guard.VerifyArgumentNotNull(headerList, "headerList");

            string headerXpath = String.Format("{0}/HTTPHeaders/HTTPHeader", xpathStart);

            XmlNodeList headerNodes = xmlDoc.SelectNodes(headerXpath);
            foreach (XmlNode xmlnode in headerNodes)
            {
                HeaderInfo headerInfo = new HeaderInfo();

                // Fill in the defaults
                headerInfo.MappedToKeywordType = false;
                headerInfo.MappedToProperty = false;
                headerInfo.KeywordTypeID = -1;
                headerInfo.MappingType = HeaderInfo.MappingTypeEnum.ConstantValue;

                XmlNode xn = xmlnode.SelectSingleNode("@Name");
                if (xn != null)
                {
                    headerInfo.Name = xn.InnerText;
                    // Mapping children are checked in the order Keyword, Property, Value, so the
                    // last one present sets MappingType. A Value after a Keyword gives
                    // ConstantValue while MappedToKeywordType stays true.
                    xn = xmlnode.SelectSingleNode("Mapping/Keyword");
                    if (xn != null)
                    {
                        headerInfo.MappedToKeywordType = true;
                        headerInfo.KeywordTypeID = Convert.ToInt64(xn.InnerText);
                        headerInfo.MappingType = HeaderInfo.MappingTypeEnum.KeywordType;
                    }
                    xn = xmlnode.SelectSingleNode("Mapping/Property");
                    if (xn != null)
                    {
                        headerInfo.MappedToProperty = true;
                        headerInfo.PropertyName = xn.InnerText;
                        headerInfo.MappingType = HeaderInfo.MappingTypeEnum.Property;
                    }
                    xn = xmlnode.SelectSingleNode("Mapping/Value");
                    if (xn != null)
                    {
                        headerInfo.ConstantValue = xn.InnerText;
                        headerInfo.MappingType = HeaderInfo.MappingTypeEnum.ConstantValue;
                    }

                    headerList.Add(headerInfo);
                }
            }
        }

        /// <summary>
        /// Returns a "\r\n" delimited string with no missing carrage returns.  Missing
        /// carriage returns will be automatically inserted.
        /// </summary>
        /// <param name="text">Text to ensure it has CrLf pairs.</param>
        /// <returns>CrLf pair delimited string.</returns>
        public static string EnsureHasCrLfPairs(string text)
        {
            // Matches "\r\n" before "\n", so existing pairs are kept as they are and only bare
            // line feeds are widened. For example, "a\nb\r\nc" becomes "a\r\nb\r\nc", and a lone
            // "\r" is left alone.
            Guard.VerifyArgumentNotNull(text, "text");

            // The timeout makes Replace throw RegexMatchTimeoutException if matching runs longer
            // than one second on very large text.
            var lfOnly = new System.Text.RegularExpressions.Regex("\r\n|\n", // match one of: "\r\n" or "\n"
                    System.Text.RegularExpressions.RegexOptions.None,        // no regex options are specified
                    TimeSpan.FromSeconds(1));                                // max regex processing time is 1 second

            // The evaluator returns the match unchanged unless it is a bare "\n", so the output
            // length grows by one for each lone line feed.
            return lfOnly.Replace(
                // find all occurances of either "\r\n" or "\n" and send the regex
                // match to a delegate method, then replace the regex with the
                // result of the delegate method.
                text,
                m => !string.Equals( m.Value, "\n", StringComparison.Ordinal)
                    ? m.Value
                    : "\r\n"
                );
        }

        /// <summary>
        /// Freezes each header item. The list itself stays a normal List and can still be added to.
        /// </summary>
        private static void MakeReadOnly(IEnumerable<HeaderInfo> headers)
        {
            Guard.VerifyArgumentNotNull(headers);

            foreach (HeaderInfo hi in headers)
            {
                hi.MakeReadOnly();
            }
        }

        /// <summary>
        /// Called when the read-only state flips. Once read-only, it freezes the headers already in
        /// both lists, complementing the property setters that handle later assignments.
        /// </summary>
        protected override void OnReadOnlyStateChanged()
        {
            if (IsReadOnly && _requestHeaderList != null)
            {
                if (_requestHeaderList != null)
                {
                    MakeReadOnly(_requestHeaderList);
                }

                if (_responseHeaderList != null)
                {
                    MakeReadOnly(_responseHeaderList);
                }
            }
        }

        /// <summary>
        /// The key under which ConvertTo and ConvertFrom store and read the selected keyword types.
        /// Both sides must use the same string for the list to round-trip.
        /// </summary>
        private static class TaskConfigurationConstants
        {
            public const string InheritSelectedKeywordTypes = "InheritSelectedKeywordTypes";
        }
    }
}

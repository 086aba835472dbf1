/*
 * Holds the editable settings of a web request action, loading them from an XML configuration when
 * it is built and writing them back out as a new XML string on request. The constructor sets
 * defaults first and then calls LoadConfigurationFromXml. That method overwrites only the fields
 * whose elements or attributes it finds, so anything absent keeps its default. Each public
 * property raises PropertyChanged only when its value actually changes, which lets a bound editor
 * track edits. GetXmlConfiguration rebuilds a document from the fields in the shape the loader
 * reads back. The two header helpers handle the header lists under both Request and Response.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks.Actions.SendWebRequest;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.SendWebRequest;

/// <summary>
/// Loading writes the backing fields directly rather than through the properties. Setter side
/// effects, such as clearing AllowCookies, therefore do not run for loaded values.
/// </summary>
public class Config : INotifyPropertyChanged
{
    /// <summary>
    /// Source document for loading. GetXmlConfiguration replaces it with the newly built document,
    /// so after a save it holds the output rather than the original input.
    /// </summary>
    private XmlDocument _xmlDoc;


    private TaskConfiguration.ProtocolTypeEnum _protocolType;
    private TaskConfiguration.MethodTypeEnum _methodType;
    /// <summary>
    /// True means the address comes from URI; false means it comes from the property named by
    /// PropertyURI. Only the chosen one is written on save.
    /// </summary>
    private bool _useURI;
    private string _uri;
    private string _propertyURI;
    private TaskConfiguration.RequestSettingTypeEnum _requestSettingType;
    private string _requestProperty;
    private string _requestText;
    private bool _requestParseTokens;
    /// <summary>
    /// The list instance never changes, so a caller holding RequestHeaders still sees later
    /// replacements made by SetRequestHeaders.
    /// </summary>
    private readonly List<HeaderInfo> _listRequestHeaders;
    /// <summary>
    /// When true, saving writes a Response/Property element holding ResponsePropertyName. On load,
    /// the presence of that element turns it back on.
    /// </summary>
    private bool _responseProperty;
    private string _responsePropertyName;
    private bool _responseDocument;
    private ItemID _responseDocumentTypeID;
    private ItemID _responseFileTypeID;
    private ItemID _responseKeywordTypeID;
    private string _responseKeywordValue;
    private bool _responseInheritAllKeywords;
    private bool _responseInheritSelectedKeywords;
    private bool _responseFillDocumentHandles;
    private bool _responseMapHeadersToNewDocument;
    private readonly List<HeaderInfo> _listResponseHeaders;
    private bool _abortProcessingOnFailure;
    private bool _allowCookies;
    /// <summary>
    /// No property exposes this flag. It starts false, is read from Settings/KeepAlive and is
    /// written back unchanged.
    /// </summary>
    private bool _keepAlive;
    private TaskConfiguration.AuthType _authenticationType;
    private string _authenticationUserName;
    private string _authenticationPassword;
    private string _authenticationDomain;
    private bool _useSpecificProxyServer;
    private string _proxyServerName;
    private bool _useProxyCredentials;
    private string _proxyUserName;
    private string _proxyPassword;
    private string _proxyDomain;
    /// <summary>
    /// xmlDoc must not be null, because loading calls SelectSingleNode on it. Defaults are assigned
    /// before the load, so every setting missing from the XML ends up as listed here, for example
    /// an HTTP GET against a literal URI with no request body. The same holds for all settings when
    /// the type check fails.
    /// </summary>
    public Config(XmlDocument xmlDoc)
    {
        _xmlDoc = xmlDoc;
        _protocolType = TaskConfiguration.ProtocolTypeEnum.Http;
        _methodType = TaskConfiguration.MethodTypeEnum.GET;
        _useURI = true;
        _listRequestHeaders = [];
        _requestSettingType = TaskConfiguration.RequestSettingTypeEnum.None;
        _requestParseTokens = false;
        _listResponseHeaders = [];
        _responseProperty = false;
        _responseDocument = false;
        _responseDocumentTypeID = ItemID.None;
        _responseFileTypeID = ItemID.None;
        _responseKeywordTypeID = ItemID.None;
        _responseInheritAllKeywords = false;
        _responseInheritSelectedKeywords = false;
        _responseFillDocumentHandles = false;
        _responseMapHeadersToNewDocument = false;
        _abortProcessingOnFailure = false;
        _allowCookies = false;
        _keepAlive = false;
        _authenticationType = TaskConfiguration.AuthType.None;
        _useSpecificProxyServer = false;
        _useProxyCredentials = false;
        LoadConfigurationFromXml();
    }


    public TaskConfiguration.ProtocolTypeEnum ProtocolType
    {
        get => _protocolType;
        set
        {
            // The early return keeps a repeated assignment from raising PropertyChanged. Every
            // setter below follows the same pattern.
            if (_protocolType == value)
            {
                return;
            }

            _protocolType = value;
            OnPropertyChanged("ProtocolType");
            // IsHttpOrHttpsProtocol is computed from the protocol, so its change event has to be
            // raised here by hand.
            OnPropertyChanged("IsHttpOrHttpsProtocol");
            // Cookies are only kept for HTTP and HTTPS. Switching to Ftp or File turns them off
            // through the AllowCookies setter, which raises its own event only if the flag was
            // set.
            if (IsHttpOrHttpsProtocol == false)
            {
                AllowCookies = false;
            }
        }
    }

    /// <summary>
    /// True for Http and Https, false for Ftp, File and any other value.
    /// </summary>
    public bool IsHttpOrHttpsProtocol => _protocolType is TaskConfiguration.ProtocolTypeEnum.Http or TaskConfiguration.ProtocolTypeEnum.Https;

    public TaskConfiguration.MethodTypeEnum MethodType
    {
        get => _methodType;
        set
        {
            if (_methodType == value)
            {
                return;
            }

            _methodType = value;
            OnPropertyChanged("MethodType");
        }
    }

    public bool UseURI
    {
        get => _useURI;
        set
        {
            if (_useURI == value)
            {
                return;
            }

            _useURI = value;
            OnPropertyChanged("UseURI");
        }
    }

    public string URI
    {
        get => _uri;
        set
        {
            // Strings compare by value here, so assigning an equal string held in a different
            // instance raises no event.
            if (_uri == value)
            {
                return;
            }

            _uri = value;
            OnPropertyChanged("URI");
        }
    }

    public string PropertyURI
    {
        get => _propertyURI;
        set
        {
            if (_propertyURI == value)
            {
                return;
            }

            _propertyURI = value;
            OnPropertyChanged("PropertyURI");
        }
    }

    public TaskConfiguration.RequestSettingTypeEnum RequestSettingType
    {
        get => _requestSettingType;
        set
        {
            if (_requestSettingType == value)
            {
                return;
            }

            _requestSettingType = value;
            OnPropertyChanged("RequestSettingType");
        }
    }

    public string RequestProperty
    {
        get => _requestProperty;
        set
        {
            if (_requestProperty == value)
            {
                return;
            }

            _requestProperty = value;
            OnPropertyChanged("RequestProperty");
        }
    }

    public string RequestText
    {
        get => _requestText;
        set
        {
            if (_requestText == value)
            {
                return;
            }

            _requestText = value;
            OnPropertyChanged("RequestText");
        }
    }

    public bool RequestParseTokens
    {
        get => _requestParseTokens;
        set
        {
            if (_requestParseTokens == value)
            {
                return;
            }

            _requestParseTokens = value;
            OnPropertyChanged("RequestParseTokens");
        }
    }

    /// <summary>
    /// Returns the live list, so edits made through it take effect at the next save but raise no
    /// PropertyChanged. SetRequestHeaders replaces the contents with notification.
    /// </summary>
    public List<HeaderInfo> RequestHeaders => _listRequestHeaders;

    public bool ResponseProperty
    {
        get => _responseProperty;
        set
        {
            if (_responseProperty == value)
            {
                return;
            }

            _responseProperty = value;
            OnPropertyChanged("ResponseProperty");
        }
    }

    public string ResponsePropertyName
    {
        get => _responsePropertyName;
        set
        {
            if (_responsePropertyName == value)
            {
                return;
            }

            _responsePropertyName = value;
            OnPropertyChanged("ResponsePropertyName");
        }
    }

    public bool ResponseDocument
    {
        get => _responseDocument;
        set
        {
            if (_responseDocument == value)
            {
                return;
            }

            _responseDocument = value;
            OnPropertyChanged("ResponseDocument");
        }
    }

    public ItemID ResponseDocumentTypeID
    {
        get => _responseDocumentTypeID;
        set
        {
            if (_responseDocumentTypeID == value)
            {
                return;
            }

            _responseDocumentTypeID = value;
            OnPropertyChanged("ResponseDocumentTypeID");
        }
    }

    public ItemID ResponseFileTypeID
    {
        get => _responseFileTypeID;
        set
        {
            if (_responseFileTypeID == value)
            {
                return;
            }

            _responseFileTypeID = value;
            OnPropertyChanged("ResponseFileTypeID");
        }
    }

    /// <summary>
    /// ItemID.None is the default and marks no selection. Saving writes a KeywordType element only
    /// when this ID differs from None or an inherit flag is set.
    /// </summary>
    public ItemID ResponseKeywordTypeID
    {
        get => _responseKeywordTypeID;
        set
        {
            if (_responseKeywordTypeID == value)
            {
                return;
            }

            _responseKeywordTypeID = value;
            OnPropertyChanged("ResponseKeywordTypeID");
        }
    }

    public string ResponseKeywordValue
    {
        get => _responseKeywordValue;
        set
        {
            if (_responseKeywordValue == value)
            {
                return;
            }

            _responseKeywordValue = value;
            OnPropertyChanged("ResponseKeywordValue");
        }
    }

    public bool ResponseInheritAllKeywords
    {
        get => _responseInheritAllKeywords;
        set
        {
            if (_responseInheritAllKeywords == value)
            {
                return;
            }

            _responseInheritAllKeywords = value;
            OnPropertyChanged("ResponseInheritAllKeywords");
        }
    }

    public bool ResponseInheritSelectedKeywords
    {
        get => _responseInheritSelectedKeywords;
        set
        {
            if (_responseInheritSelectedKeywords == value)
            {
                return;
            }

            _responseInheritSelectedKeywords = value;
            OnPropertyChanged("ResponseInheritSelectedKeywords");
        }
    }

    public bool ResponseFillDocumentHandles
    {
        get => _responseFillDocumentHandles;
        set
        {
            if (_responseFillDocumentHandles == value)
            {
                return;
            }

            _responseFillDocumentHandles = value;
            OnPropertyChanged("ResponseFillDocumentHandles");
        }
    }

    public bool ResponseMapHeadersToNewDocument
    {
        get => _responseMapHeadersToNewDocument;
        set
        {
            if (_responseMapHeadersToNewDocument == value)
            {
                return;
            }

            _responseMapHeadersToNewDocument = value;
            OnPropertyChanged("ResponseMapHeadersToNewDocument");
        }
    }

    /// <summary>
    /// Same as RequestHeaders: the live list, with changes through it unannounced until
    /// SetResponseHeaders is used.
    /// </summary>
    public List<HeaderInfo> ResponseHeaders => _listResponseHeaders;

    public TaskConfiguration.AuthType AuthenticationType
    {
        get => _authenticationType;
        set
        {
            if (_authenticationType == value)
            {
                return;
            }

            _authenticationType = value;
            OnPropertyChanged("AuthenticationType");
        }
    }

    public string AuthenticationUserName
    {
        get => _authenticationUserName;
        set
        {
            if (_authenticationUserName == value)
            {
                return;
            }

            _authenticationUserName = value;
            OnPropertyChanged("AuthenticationUserName");
        }
    }

    public string AuthenticationPassword
    {
        get => _authenticationPassword;
        set
        {
            if (_authenticationPassword == value)
            {
                return;
            }

            _authenticationPassword = value;
            OnPropertyChanged("AuthenticationPassword");
        }
    }

    public string AuthenticationDomain
    {
        get => _authenticationDomain;
        set
        {
            if (_authenticationDomain == value)
            {
                return;
            }

            _authenticationDomain = value;
            OnPropertyChanged("AuthenticationDomain");
        }
    }

    public bool UseSpecificProxyServer
    {
        get => _useSpecificProxyServer;
        set
        {
            if (_useSpecificProxyServer == value)
            {
                return;
            }

            _useSpecificProxyServer = value;
            OnPropertyChanged("UseSpecificProxyServer");
        }
    }

    public string ProxyServerName
    {
        get => _proxyServerName;
        set
        {
            if (_proxyServerName == value)
            {
                return;
            }

            _proxyServerName = value;
            OnPropertyChanged("ProxyServerName");
        }
    }

    public bool UseProxyCredentials
    {
        get => _useProxyCredentials;
        set
        {
            if (_useProxyCredentials == value)
            {
                return;
            }

            _useProxyCredentials = value;
            OnPropertyChanged("UseProxyCredentials");
        }
    }

    public string ProxyUserName
    {
        get => _proxyUserName;
        set
        {
            if (_proxyUserName == value)
            {
                return;
            }

            _proxyUserName = value;
            OnPropertyChanged("ProxyUserName");
        }
    }

    public string ProxyPassword
    {
        get => _proxyPassword;
        set
        {
            if (_proxyPassword == value)
            {
                return;
            }

            _proxyPassword = value;
            OnPropertyChanged("ProxyPassword");
        }
    }

    public string ProxyDomain
    {
        get => _proxyDomain;
        set
        {
            if (_proxyDomain == value)
            {
                return;
            }

            _proxyDomain = value;
            OnPropertyChanged("ProxyDomain");
        }
    }

    /// <summary>
    /// Exposed as BreakProcessingOnFailure but stored in _abortProcessingOnFailure and saved as the
    /// AbortProcessingOnFailure element.
    /// </summary>
    public bool BreakProcessingOnFailure
    {
        get => _abortProcessingOnFailure;
        set
        {
            // The comparison goes through the getter, which reads the same field being assigned.
            if (BreakProcessingOnFailure == value)
            {
                return;
            }

            _abortProcessingOnFailure = value;
            OnPropertyChanged("BreakProcessingOnFailure");
        }
    }

    public bool AllowCookies
    {
        get => _allowCookies;
        set
        {
            if (AllowCookies == value)
            {
                return;
            }

            _allowCookies = value;
            OnPropertyChanged("AllowCookies");
        }
    }

    /// <summary>
    /// Replaces the contents rather than the list instance. A null argument makes AddRange throw
    /// ArgumentNullException after the list has already been cleared. Passing RequestHeaders itself
    /// ends with an empty list, because it is cleared before being copied from.
    /// </summary>
    public void SetRequestHeaders(IEnumerable<HeaderInfo> list)
    {
        _listRequestHeaders.Clear();
        _listRequestHeaders.AddRange(list);
        OnPropertyChanged("RequestHeaders");
    }

    /// <summary>
    /// Same contract as SetRequestHeaders, applied to the response header list.
    /// </summary>
    public void SetResponseHeaders(IEnumerable<HeaderInfo> list)
    {
        _listResponseHeaders.Clear();
        _listResponseHeaders.AddRange(list);
        OnPropertyChanged("ResponseHeaders");
    }

    /// <summary>
    /// Builds a fresh document purely from the current fields and returns its text. The previous
    /// _xmlDoc is not consulted, so any elements the loader ignored are not carried over.
    /// </summary>
    public string GetXmlConfiguration()
    {
        XmlNode node;
        // 162 goes into the type attribute, the same value LoadConfigurationFromXml requires, so a
        // saved string can be loaded back into a new Config.
        long ver = 162;

        // 1.  Build a stub XML document and select "Config" element

        _xmlDoc = new();
        // External resolution is switched off before any text is loaded into the new document.
        _xmlDoc.XmlResolver = null;
        string text = $"<Config version=\"1\" type=\"{ver}\" />";
        SecureXmlDocument.SecureLoadXml(_xmlDoc, text);

        // Selects the stub root. Every section below is appended to it in the order URI, Method,
        // Request, Response, Settings.
        XmlNode parent = _xmlDoc.SelectSingleNode("/Config");


        // 2.  Construct the URI element
        XmlElement spURIElement = _xmlDoc.CreateElement("URI");
        // This outer URI element groups the protocol with the address or with the property that
        // supplies it. Its inner URI child reuses the same name, which is why the loader reads
        // /Config/URI/URI.
        parent.AppendChild(spURIElement);

        XmlElement spProtocolElement = _xmlDoc.CreateElement("Protocol");
        spURIElement.AppendChild(spProtocolElement);
        // A protocol value without a case leaves Protocol empty. The loader then matches nothing
        // and keeps its Http default.
        switch (_protocolType)
        {
            case TaskConfiguration.ProtocolTypeEnum.Http:
                spProtocolElement.InnerText = "http";
                break;
            case TaskConfiguration.ProtocolTypeEnum.Https:
                spProtocolElement.InnerText = "https";
                break;
            case TaskConfiguration.ProtocolTypeEnum.Ftp:
                spProtocolElement.InnerText = "ftp";
                break;
            case TaskConfiguration.ProtocolTypeEnum.File:
                spProtocolElement.InnerText = "file";
                break;
        }

        XmlElement spMethodElement = _xmlDoc.CreateElement("Method");
        // Method sits directly under Config rather than inside URI, matching the /Config/Method
        // path the loader reads.
        parent.AppendChild(spMethodElement);
        // As with the protocol, an unmatched method writes an empty element and loads back as GET.
        switch (_methodType)
        {
            case TaskConfiguration.MethodTypeEnum.GET:
                spMethodElement.InnerText = "GET";
                break;
            case TaskConfiguration.MethodTypeEnum.PUT:
                spMethodElement.InnerText = "PUT";
                break;
            case TaskConfiguration.MethodTypeEnum.POST:
                spMethodElement.InnerText = "POST";
                break;
            case TaskConfiguration.MethodTypeEnum.RETR:
                spMethodElement.InnerText = "RETR";
                break;
            case TaskConfiguration.MethodTypeEnum.STOR:
                spMethodElement.InnerText = "STOR";
                break;
        }

        // Exactly one of the two children is written, so the loader can tell the choice from which
        // one is present.
        if (_useURI)
        {
            XmlElement spURIValueElement = _xmlDoc.CreateElement("URI");
            spURIValueElement.InnerText = _uri;
            spURIElement.AppendChild(spURIValueElement);
        }
        else
        {
            XmlElement spPropURIValueElement = _xmlDoc.CreateElement("Property");
            spPropURIValueElement.InnerText = _propertyURI;
            spURIElement.AppendChild(spPropURIValueElement);
        }

        // 3.  Construct the "Request" element and its children
        XmlElement spRequestElement = _xmlDoc.CreateElement("Request");
        parent.AppendChild(spRequestElement);

        // None writes no child at all, and an empty Request leaves the type at its None default on
        // load. Document writes an empty marker element.
        switch (_requestSettingType)
        {
            case TaskConfiguration.RequestSettingTypeEnum.Property:
                node = _xmlDoc.CreateElement("Property");
                node.InnerText = _requestProperty;
                spRequestElement.AppendChild(node);
                break;
            case TaskConfiguration.RequestSettingTypeEnum.Document:
                node = _xmlDoc.CreateElement("Document");
                spRequestElement.AppendChild(node);
                break;
            case TaskConfiguration.RequestSettingTypeEnum.Override:
                XmlElement spOverrideElement = _xmlDoc.CreateElement("Text");
                spOverrideElement.InnerText = _requestText;
                spRequestElement.AppendChild(spOverrideElement);
                // Booleans are written as lowercase true or false, because the loader compares
                // against the exact string true.
                spOverrideElement.SetAttribute("ParseTokens", (_requestParseTokens ? "true" : "false"));
                break;
        }

        // Headers are written even when the list is empty, giving an empty HTTPHeaders element
        // under Request.
        SaveHeadersConfiguration(spRequestElement, _listRequestHeaders);


        // 4.  Construct the "Response" element and its children
        XmlElement spResponseElement = _xmlDoc.CreateElement("Response");
        parent.AppendChild(spResponseElement);
        if (_responseProperty)
        {
            node = _xmlDoc.CreateElement("Property");
            node.InnerText = _responsePropertyName;
            spResponseElement.AppendChild(node);
        }

        // When written, DocumentType always carries an ID attribute, and the presence of that
        // attribute is what turns ResponseDocument back on during loading.
        if (_responseDocument)
        {
            XmlElement spDocTypeElement = _xmlDoc.CreateElement("DocumentType");
            spResponseElement.AppendChild(spDocTypeElement);
            // IDs are turned into text by GetItemIDAsPropertyValue. The loader reverses this with
            // GetPropertyAsItemID for the matching repository item type.
            spDocTypeElement.SetAttribute("ID", Meldanix.Configuration.Repository.Utility.GetItemIDAsPropertyValue(_responseDocumentTypeID));
            spDocTypeElement.SetAttribute("FillDocumentHandles", (_responseFillDocumentHandles ? "true" : "false"));
            spDocTypeElement.SetAttribute("HeadersMappedToNewDocument", (_responseMapHeadersToNewDocument ? "true" : "false"));
            spDocTypeElement.SetAttribute("FileTypeID", Meldanix.Configuration.Repository.Utility.GetItemIDAsPropertyValue(_responseFileTypeID));

            // A keyword value on its own is not saved. It needs a chosen keyword type or one of
            // the inherit flags for KeywordType to be written at all.
            if (_responseKeywordTypeID != ItemID.None || _responseInheritAllKeywords || _responseInheritSelectedKeywords)
            {
                XmlElement spKeywordType = _xmlDoc.CreateElement("KeywordType");
                spDocTypeElement.AppendChild(spKeywordType);
                if (_responseKeywordTypeID != ItemID.None)
                {
                    spKeywordType.SetAttribute("ID", Meldanix.Configuration.Repository.Utility.GetItemIDAsPropertyValue(_responseKeywordTypeID));
                }

                // Setting InnerText replaces the element's child nodes but leaves the ID attribute
                // set above in place.
                spKeywordType.InnerText = _responseKeywordValue;
                spKeywordType.SetAttribute("InheritAllKeywords", _responseInheritAllKeywords ? "true" : "false");
                spKeywordType.SetAttribute("InheritSelectedKeywords", _responseInheritSelectedKeywords ? "true" : "false");
            }
        }

        // Response headers go under Response in the same shape as the request headers.
        SaveHeadersConfiguration(spResponseElement, _listResponseHeaders);


        //5.  Construct the "Settings" element and its children

        XmlElement spSettingsElement = _xmlDoc.CreateElement("Settings");
        parent.AppendChild(spSettingsElement);

        // Each setting is its own child element with lowercase true or false as text.
        node = _xmlDoc.CreateElement("AbortProcessingOnFailure");
        node.InnerText = _abortProcessingOnFailure ? "true" : "false";
        spSettingsElement.AppendChild(node);

        node = _xmlDoc.CreateElement("AllowCookies");
        node.InnerText = _allowCookies ? "true" : "false";
        spSettingsElement.AppendChild(node);

        node = _xmlDoc.CreateElement("KeepAlive");
        node.InnerText = _keepAlive ? "true" : "false";
        spSettingsElement.AppendChild(node);


        XmlElement spAuthElement = _xmlDoc.CreateElement("Authentication");
        spSettingsElement.AppendChild(spAuthElement);
        // Only Users and Specified have cases, so None and any other value fall to the default and
        // are written as None. User name, password and domain are written only for Specified.
        switch (_authenticationType)
        {
            case TaskConfiguration.AuthType.Users:
                spAuthElement.SetAttribute("Type", "Users");
                break;
            case TaskConfiguration.AuthType.Specified:
                spAuthElement.SetAttribute("Type", "Specified");
                node = _xmlDoc.CreateElement("UserName");
                node.InnerText = _authenticationUserName;
                spAuthElement.AppendChild(node);
                node = _xmlDoc.CreateElement("Password");
                node.InnerText = _authenticationPassword;
                spAuthElement.AppendChild(node);
                node = _xmlDoc.CreateElement("Domain");
                node.InnerText = _authenticationDomain;
                spAuthElement.AppendChild(node);
                break;
            default:
                spAuthElement.SetAttribute("Type", "None");
                break;
        }

        XmlElement spProxyElement = _xmlDoc.CreateElement("Proxy");
        spSettingsElement.AppendChild(spProxyElement);
        // Credentials are nested under Server. They are saved only when both
        // UseSpecificProxyServer and UseProxyCredentials are set, even if proxy user fields hold
        // values.
        if (_useSpecificProxyServer)
        {
            node = _xmlDoc.CreateElement("Server");
            node.InnerText = _proxyServerName;
            spProxyElement.AppendChild(node);
            if (_useProxyCredentials)
            {
                XmlElement spCredElement = _xmlDoc.CreateElement("Credentials");
                spCredElement.SetAttribute("UserName", _proxyUserName);
                spCredElement.SetAttribute("Password", _proxyPassword);
                spCredElement.SetAttribute("Domain", _proxyDomain);
                spProxyElement.AppendChild(spCredElement);
            }
        }

        // OuterXml serializes the whole document, root element included, as one string.
        return _xmlDoc.OuterXml;
    }

    /// <summary>
    /// Reads each setting by a fixed XPath and overwrites the matching field only when that node
    /// exists. The order of the reads therefore decides which choice wins when the XML holds
    /// competing elements.
    /// </summary>
    private void LoadConfigurationFromXml()
    {
        // A type attribute other than 162 stops loading and keeps every default, while a missing
        // attribute lets loading go on. For example, type="162" continues, type="161" returns at
        // once, and non-numeric text makes Convert.ToInt64 throw FormatException.
        XmlNode node = _xmlDoc.SelectSingleNode("/Config/@type");
        if ((node != null) && (Convert.ToInt64(node.InnerText) != 162))
        {
            return;
        }

        node = _xmlDoc.SelectSingleNode("/Config/URI/Protocol");
        if (node != null)
        {
            // Protocol text is matched without regard to case, so HTTPS and https both load as
            // Https. At most one check can match, and unmatched text keeps the default.
            if (node.InnerText.Equals("http", StringComparison.OrdinalIgnoreCase))
            {
                _protocolType = TaskConfiguration.ProtocolTypeEnum.Http;
            }

            if (node.InnerText.Equals("https", StringComparison.OrdinalIgnoreCase))
            {
                _protocolType = TaskConfiguration.ProtocolTypeEnum.Https;
            }

            if (node.InnerText.Equals("ftp", StringComparison.OrdinalIgnoreCase))
            {
                _protocolType = TaskConfiguration.ProtocolTypeEnum.Ftp;
            }

            if (node.InnerText.Equals("file", StringComparison.OrdinalIgnoreCase))
            {
                _protocolType = TaskConfiguration.ProtocolTypeEnum.File;
            }
        }


        node = _xmlDoc.SelectSingleNode("/Config/Method");
        if (node != null)
        {
            // Method names are also matched without regard to case; unrecognized text leaves GET
            // in place.
            if (node.InnerText.Equals("GET", StringComparison.OrdinalIgnoreCase))
            {
                _methodType = TaskConfiguration.MethodTypeEnum.GET;
            }

            if (node.InnerText.Equals("PUT", StringComparison.OrdinalIgnoreCase))
            {
                _methodType = TaskConfiguration.MethodTypeEnum.PUT;
            }

            if (node.InnerText.Equals("POST", StringComparison.OrdinalIgnoreCase))
            {
                _methodType = TaskConfiguration.MethodTypeEnum.POST;
            }

            if (node.InnerText.Equals("RETR", StringComparison.OrdinalIgnoreCase))
            {
                _methodType = TaskConfiguration.MethodTypeEnum.RETR;
            }

            if (node.InnerText.Equals("STOR", StringComparison.OrdinalIgnoreCase))
            {
                _methodType = TaskConfiguration.MethodTypeEnum.STOR;
            }
        }

        node = _xmlDoc.SelectSingleNode("/Config/URI/URI");
        if (node != null)
        {
            _useURI = true;
            _uri = node.InnerText;
        }

        // Read after URI/URI, so if both children exist the property wins and UseURI ends false.
        node = _xmlDoc.SelectSingleNode("/Config/URI/Property");
        if (node != null)
        {
            _useURI = false;
            _propertyURI = node.InnerText;
        }

        node = _xmlDoc.SelectSingleNode("/Config/Request/Property");
        if (node != null)
        {
            _requestSettingType = TaskConfiguration.RequestSettingTypeEnum.Property;
            _requestProperty = node.InnerText;
        }

        // The request forms are checked in the order Property, Document, Text, and a later match
        // overwrites an earlier type. With both Property and Text present, the type ends as
        // Override, though RequestProperty still holds the property text.
        node = _xmlDoc.SelectSingleNode("/Config/Request/Document");
        if (node != null)
        {
            _requestSettingType = TaskConfiguration.RequestSettingTypeEnum.Document;
        }

        node = _xmlDoc.SelectSingleNode("/Config/Request/Text");
        if (node != null)
        {
            _requestSettingType = TaskConfiguration.RequestSettingTypeEnum.Override;
            _requestText = node.InnerText;
            _requestText = TaskConfiguration.EnsureHasCrLfPairs(_requestText);

            node = _xmlDoc.SelectSingleNode("/Config/Request/Text/@ParseTokens");
            if (node != null)
            {
                // Case-sensitive: only the exact text true sets the flag, so True or 1 loads as
                // false. The attribute is read only when the Text element exists.
                _requestParseTokens = node.InnerText.Equals("true");
            }
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/Property");
        if (node != null)
        {
            _responseProperty = true;
            _responsePropertyName = node.InnerText;
        }

        // Headers are appended without clearing the list first. This relies on the list being the
        // empty one created by the constructor.
        LoadHeadersConfiguration("/Config/Request", _listRequestHeaders);

        // Only the ID attribute turns ResponseDocument on. The other DocumentType attributes below
        // are read even when ID is absent, but they are saved only while ResponseDocument is true.
        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@ID");
        if (node != null)
        {
            _responseDocument = true;
            _responseDocumentTypeID = Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.DocumentType, node.InnerText);
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@FillDocumentHandles");
        if (node != null)
        {
            _responseFillDocumentHandles = node.InnerText.Equals("true");
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@HeadersMappedToNewDocument");
        if (node != null)
        {
            _responseMapHeadersToNewDocument = node.InnerText.Equals("true");
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/@FileTypeID");
        if (node != null)
        {
            _responseFileTypeID = Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.FileType, node.InnerText);
        }

        // The keyword type ID is optional on save, so its absence here leaves ItemID.None.
        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@ID");
        if (node != null)
        {
            _responseKeywordTypeID = Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, node.InnerText);
        }

        // InnerText of an element excludes its attributes, so only the keyword value text is
        // picked up here, not the ID or inherit flags.
        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType");
        if (node != null)
        {
            _responseKeywordValue = node.InnerText;
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@InheritAllKeywords");
        if (node != null)
        {
            _responseInheritAllKeywords = node.InnerText.Equals("true");
        }

        node = _xmlDoc.SelectSingleNode("/Config/Response/DocumentType/KeywordType/@InheritSelectedKeywords");
        if (node != null)
        {
            _responseInheritSelectedKeywords = node.InnerText.Equals("true");
        }

        LoadHeadersConfiguration("/Config/Response", _listResponseHeaders);


        // Each settings flag keeps its false default unless its element is present with the exact
        // text true.
        node = _xmlDoc.SelectSingleNode("/Config/Settings/AbortProcessingOnFailure");
        if (node != null)
        {
            _abortProcessingOnFailure = node.InnerText.Equals("true");
        }

        node = _xmlDoc.SelectSingleNode("/Config/Settings/AllowCookies");
        if (node != null)
        {
            _allowCookies = node.InnerText.Equals("true");
        }

        node = _xmlDoc.SelectSingleNode("/Config/Settings/KeepAlive");
        if (node != null)
        {
            _keepAlive = node.InnerText.Equals("true");
        }

        // Authentication type names are matched with exact case, unlike protocol and method; any
        // other text keeps the None default.
        node = _xmlDoc.SelectSingleNode("/Config/Settings/Authentication/@Type");
        if (node != null)
        {
            if (node.InnerText.Equals("None"))
            {
                _authenticationType = TaskConfiguration.AuthType.None;
            }
            else if (node.InnerText.Equals("Users"))
            {
                _authenticationType = TaskConfiguration.AuthType.Users;
            }
            else if (node.InnerText.Equals("Specified"))
            {
                _authenticationType = TaskConfiguration.AuthType.Specified;
                // User name, password and domain are read only for Specified, mirroring the save,
                // which writes them only in that case.
                node = _xmlDoc.SelectSingleNode("/Config/Settings/Authentication/UserName");
                if (node != null)
                {
                    _authenticationUserName = node.InnerText;
                }

                node = _xmlDoc.SelectSingleNode("/Config/Settings/Authentication/Password");
                if (node != null)
                {
                    _authenticationPassword = node.InnerText;
                }

                node = _xmlDoc.SelectSingleNode("/Config/Settings/Authentication/Domain");
                if (node != null)
                {
                    _authenticationDomain = node.InnerText;
                }
            }
        }

        node = _xmlDoc.SelectSingleNode("/Config/Settings/Proxy/Server");
        if (node != null)
        {
            _useSpecificProxyServer = true;
            _proxyServerName = node.InnerText;
        }

        // Credentials are looked up independently of Server. A Credentials element alone therefore
        // sets UseProxyCredentials while UseSpecificProxyServer stays false.
        node = _xmlDoc.SelectSingleNode("/Config/Settings/Proxy/Credentials");
        if (node != null)
        {
            _useProxyCredentials = true;
            // Attribute lookups are relative to the Credentials node. A missing attribute leaves
            // its field at the null it had after construction.
            XmlNode attrNode = node.SelectSingleNode("@UserName");
            if (attrNode != null)
            {
                _proxyUserName = attrNode.InnerText;
            }

            attrNode = node.SelectSingleNode("@Password");
            if (attrNode != null)
            {
                _proxyPassword = attrNode.InnerText;
            }

            attrNode = node.SelectSingleNode("@Domain");
            if (attrNode != null)
            {
                _proxyDomain = attrNode.InnerText;
            }
        }
    }

    /// <summary>
    /// Appends one HeaderInfo for each HTTPHeader under the given parent path that has a Name
    /// attribute; unnamed headers are skipped entirely. Each entry starts unmapped, with
    /// KeywordTypeID -1, until a Mapping child says otherwise.
    /// </summary>
    private void LoadHeadersConfiguration(string xpathStart, List<HeaderInfo> headerList)
    {
        string xPath = $"{xpathStart}/HTTPHeaders/HTTPHeader";

        XmlNodeList nodeList = _xmlDoc.SelectNodes(xPath);
        foreach (XmlNode headerNode in nodeList)
        {
            HeaderInfo hInfo = new()
            {
                MappedToKeywordType = false,
                MappedToProperty = false,
                KeywordTypeID = -1
            };

            XmlNode node = headerNode.SelectSingleNode("@Name");
            if (node != null)
            {
                hInfo.Name = node.InnerText;
                // Mapping children are read independently, so a header carrying both Keyword and
                // Property loads with both flags true, while saving writes only the keyword. For
                // example, Mapping holding Keyword 42 gives MappedToKeywordType true and
                // KeywordTypeID 42.
                node = headerNode.SelectSingleNode("Mapping/Keyword");
                if (node != null)
                {
                    hInfo.MappedToKeywordType = true;
                    // The keyword text must be a whole number, or Convert.ToInt64 throws and
                    // loading stops with the exception.
                    hInfo.KeywordTypeID = Convert.ToInt64(node.InnerText);
                }

                node = headerNode.SelectSingleNode("Mapping/Property");
                if (node != null)
                {
                    hInfo.MappedToProperty = true;
                    hInfo.PropertyName = node.InnerText;
                }

                node = headerNode.SelectSingleNode("Mapping/Value");
                if (node != null)
                {
                    // A constant value is kept whatever the other mappings are. It is saved again
                    // only when neither the keyword nor the property mapping is set.
                    hInfo.ConstantValue = node.InnerText;
                }

                headerList.Add(hInfo);
            }
        }
    }

    /// <summary>
    /// Writes an HTTPHeaders element even for an empty list, then one HTTPHeader per entry in list
    /// order. Each entry gets a single mapping child chosen by priority: keyword, then property,
    /// then constant value. An unmapped header therefore always gets a Value element.
    /// </summary>
    private void SaveHeadersConfiguration(XmlElement spParentElement, List<HeaderInfo> headerList)
    {
        XmlElement spHeadersElement = _xmlDoc.CreateElement("HTTPHeaders");
        spParentElement.AppendChild(spHeadersElement);

        foreach (HeaderInfo hInfo in headerList)
        {
            XmlElement spHeaderElement = _xmlDoc.CreateElement("HTTPHeader");
            spHeadersElement.AppendChild(spHeaderElement);
            spHeaderElement.SetAttribute("Name", hInfo.Name);

            XmlElement spMapElement = _xmlDoc.CreateElement("Mapping");
            spHeaderElement.AppendChild(spMapElement);

            if (hInfo.MappedToKeywordType)
            {
                XmlNode node = _xmlDoc.CreateElement("Keyword");
                // Written with ToString and read back with Convert.ToInt64, so, for example, ID 42
                // round-trips as the text 42.
                node.InnerText = hInfo.KeywordTypeID.ToString();
                spMapElement.AppendChild(node);
            }
            else if (hInfo.MappedToProperty)
            {
                XmlNode node = _xmlDoc.CreateElement("Property");
                node.InnerText = hInfo.PropertyName;
                spMapElement.AppendChild(node);
            }
            else
            {
                XmlNode node = _xmlDoc.CreateElement("Value");
                node.InnerText = hInfo.ConstantValue;
                spMapElement.AppendChild(node);
            }
        }
    }


    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Does nothing when no handler is attached. Property names are passed as string literals, so
    /// renaming a property means updating its string too, or bound listeners stop seeing the
    /// change.
    /// </summary>
    protected void OnPropertyChanged(string propertyName)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

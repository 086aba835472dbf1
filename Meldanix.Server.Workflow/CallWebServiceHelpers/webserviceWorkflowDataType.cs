/*
 * Downloads a WSDL document and the schemas it imports, then turns it into a compiled in-memory
 * client proxy assembly. The public static CreateAssembly overloads and GetWsdl each build a
 * short-lived Wsdl2Assembly that holds only the trace sink, so all diagnostics for one request go
 * to one IWorkflowTraceByRef. Fetching fills a WsdlInfo with the raw WSDL text and a map from
 * resolved schema URI to schema text. Generation re-parses that text, feeds the WSDL and schemas
 * to a ServiceDescriptionImporter for the chosen protocol, emits C# source through CodeDom,
 * compiles it, and picks the generated type derived from a SOAP, HTTP GET or HTTP POST client
 * base. Wsdl2AssemblyResults bundles these outputs, and two exception types report a missing
 * endpoint or client type.
 */
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;
using System.Web.Configuration;
using System.Web.Services.Configuration;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Threading;
using System.Diagnostics;
using System.Xml.XPath;
using System.Linq;
using System.Net;
using System.ServiceModel.Dispatcher;
using Meldanix.Server.Workflow.CallWebServiceHelpers;
using Meldanix.Server.Workflow.CallWCFServiceHelpers;


namespace Meldanix.Server.Workflow.CallWebServiceHelpers
{
    // -----------------------------------------------------------------------------------
    //
    // Class Wsdl2Assembly
    //
    // -----------------------------------------------------------------------------------
    public class Wsdl2Assembly
    {
        /// <summary>
        /// Used both to turn stored WSDL and schema strings into bytes and to decode those bytes
        /// again, so the encode and decode steps in ReadServiceDescription and schema loading
        /// always use the same encoding.
        /// </summary>
        private static readonly Encoding _encoding = Encoding.Default;

        /// <summary>
        /// Every Trace call writes here, and the constructor does not check it, so a null sink
        /// fails on the first traced step.
        /// </summary>
        private readonly IWorkflowTraceByRef _trace;

        /// <summary>
        /// Private, so instances exist only inside the static entry points below and live for one
        /// call.
        /// </summary>
        private Wsdl2Assembly( IWorkflowTraceByRef trace )
        {
            _trace = trace;
        }

        /// <summary>
        /// Delegates to the full overload with no status callback and a token that can never be
        /// cancelled.
        /// </summary>
        public static Wsdl2AssemblyResults CreateAssembly( IWorkflowTraceByRef trace, Uri wsdlUri, string proxyServer, ICredentials proxyServerCredentials, ICredentials credentials, WebServiceProtocols protocol, string nameSpace, out bool mustRetrieveWSDLAtExecution )
        {
            return CreateAssembly( trace, wsdlUri, proxyServer, proxyServerCredentials, credentials, protocol, nameSpace, (CallWebServiceCfgHelper.StatusMessageCallbackByRef)null, new CallWebServiceCfgHelper.CancellationTokenByRef(CancellationToken.None), out mustRetrieveWSDLAtExecution );
        }

        /// <summary>
        /// Reports the metadata stage, fetches the WSDL and its imported schemas, sets the out
        /// flag, reports the proxy stage, then generates and compiles. Network or parse failures
        /// surface as exceptions from GetWsdl before any proxy work starts.
        /// </summary>
        public static Wsdl2AssemblyResults CreateAssembly( IWorkflowTraceByRef trace, Uri wsdlUri, string proxyServer, ICredentials proxyServerCredentials, ICredentials credentials, WebServiceProtocols protocol, string nameSpace, CallWebServiceCfgHelper.StatusMessageCallbackByRef statusMessageCallback, CallWebServiceCfgHelper.CancellationTokenByRef cancelToken, out bool mustRetrieveWSDLAtExecution )
        {
            Wsdl2Assembly wsdl2Assembly = new Wsdl2Assembly(trace);
            // The callback is optional; any protocol value outside the four known ones gets the
            // generic state here, although generation later throws for such values.
            if (statusMessageCallback != null)
            {
                switch (protocol)
                {
                    case WebServiceProtocols.HttpGet:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.RetrievingMetadataHttpGet); break;
                    case WebServiceProtocols.HttpPost:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.RetrievingMetadataHttpPost); break;
                    case WebServiceProtocols.HttpSoap:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.RetrievingMetadataSoap); break;
                    case WebServiceProtocols.HttpSoap12:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.RetrievingMetadataSoap12); break;
                    default:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.RetrievingMetadata); break;
                }
            }
            WsdlInfo wsdlInfo = wsdl2Assembly.GetWsdl(wsdlUri, proxyServer, proxyServerCredentials, credentials);
            // True when at least one schema was imported by location. For example, a WSDL
            // importing two external schemas gives Count 2 and true; a WSDL whose types are all
            // inline gives 0 and false.
            mustRetrieveWSDLAtExecution = wsdlInfo.Schemas.Count > 0;
            if ( statusMessageCallback != null )
            {
                switch (protocol)
                {
                    case WebServiceProtocols.HttpGet:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.CreatingProxyClientHttpGet); break;
                    case WebServiceProtocols.HttpPost:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.CreatingProxyClientHttpPost); break;
                    case WebServiceProtocols.HttpSoap:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.CreatingProxyClientSoap); break;
                    case WebServiceProtocols.HttpSoap12:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.CreatingProxyClientSoap12); break;
                    default:
                        statusMessageCallback.Callback(CallWebServiceCfgHelper.State.CreatingProxyClient); break;
                }
            }
            Wsdl2AssemblyResults wsdl2AssemblyResults = wsdl2Assembly.CreateAssembly(wsdlInfo, protocol, nameSpace);
            // Writes through to the shared WsdlInfo; GetWsdl already stored this same URI, so the
            // value does not change on this path.
            wsdl2AssemblyResults.WsdlLocation = wsdlUri;
            return wsdl2AssemblyResults;
        }

        /// <summary>
        /// Generates from a WsdlInfo fetched earlier, so no network access happens and the stored
        /// Location is kept as is.
        /// </summary>
        public static Wsdl2AssemblyResults CreateAssembly( IWorkflowTraceByRef trace, WsdlInfo wsdlInfo, WebServiceProtocols protocol, string nameSpace )
        {
            Wsdl2Assembly wsdl2Assembly = new Wsdl2Assembly(trace);
            return wsdl2Assembly.CreateAssembly(wsdlInfo, protocol, nameSpace);
        }

        /// <summary>
        /// Fetch only: returns the WSDL and its imported schemas without generating any code.
        /// </summary>
        public static WsdlInfo GetWsdl( IWorkflowTraceByRef trace, Uri wsdlUri, string proxyServer, ICredentials proxyCredentials, ICredentials credentials )
        {
            Wsdl2Assembly wsdl2Assembly = new Wsdl2Assembly(trace);
            return wsdl2Assembly.GetWsdl(wsdlUri, proxyServer, proxyCredentials, credentials);
        }

        /// <summary>
        /// Uses one WebClient for the WSDL and every imported schema, so its proxy settings carry
        /// over to each download while its credentials are reset for each schema.
        /// </summary>
        private WsdlInfo GetWsdl( Uri uri, string proxyServer, ICredentials proxyServerCredentials, ICredentials credentials )
        {
            Trace("Attempting to retrieve WSDL from " + uri.AbsoluteUri);

            string str;
            using (WebClient webClient = new WebClient())
            {
                // A blank or whitespace proxyServer leaves the client's default proxy in place;
                // proxy credentials are applied only together with an explicit proxy.
                if (!string.IsNullOrWhiteSpace(proxyServer))
                {
                    WebProxy webProxy = new WebProxy(proxyServer);
                    Trace(string.Format("Using proxy server {0}", webProxy.Address));
                    webClient.Proxy = webProxy;
                    if (proxyServerCredentials != null)
                    {
                        webClient.Proxy.Credentials = proxyServerCredentials;
                    }
                }

                // Covers both an explicit proxy given without credentials and the default proxy,
                // filling in the process's default credentials; nothing happens when the client
                // has no proxy at all.
                if (webClient.Proxy != null && webClient.Proxy.Credentials == null)
                {
                    webClient.Proxy.Credentials = CredentialCache.DefaultCredentials;
                }

                if (credentials != null)
                {
                    // Only a NetworkCredential exposes a user name to trace; other ICredentials
                    // implementations get the generic message, and no password is ever traced.
                    NetworkCredential networkCredential = credentials as NetworkCredential;
                    if (networkCredential != null)
                    {
                        Trace("Using user " + networkCredential.UserName + " for authentication");
                    }
                    else
                    {
                        Trace("Using authentication");
                    }
                    webClient.Credentials = credentials;
                }
                Trace("Requesting WSDL...");

                // A failed request throws from OpenRead; the whole response is read into one
                // string, which becomes WsdlInfo.Wsdl unchanged.
                using (Stream stream = webClient.OpenRead(uri))
                {
                    using (StreamReader streamReader = new StreamReader(stream))
                    {
                        str = streamReader.ReadToEnd();
                    }
                }
                WsdlInfo wsdlInfo = new WsdlInfo()
                {
                    Location = uri,
                    Wsdl = str
                };
                // Parsed here only to find schema imports, so an invalid WSDL throws before any
                // schema is downloaded.
                ServiceDescription serviceDescription = ReadServiceDescription(str);
                foreach (object schema in serviceDescription.Types.Schemas)
                {
                    // Only imports in schemas embedded in the WSDL's types section are followed;
                    // imports inside the downloaded schemas are not fetched, and include or
                    // redefine entries are skipped because the cast gives null.
                    foreach (XmlSchemaObject include in ((XmlSchema)schema).Includes)
                    {
                        XmlSchemaImport xmlSchemaImport = include as XmlSchemaImport;
                        if (xmlSchemaImport != null && !string.IsNullOrWhiteSpace(xmlSchemaImport.SchemaLocation))
                        {
                            // Relative locations resolve against the WSDL URI, so a WSDL at
                            // /svc?wsdl importing svc?xsd=xsd0 loads /svc?xsd=xsd0 on the same
                            // scheme and server.
                            Uri uri1 = new Uri(uri, xmlSchemaImport.SchemaLocation);
                            // Throws for the whole fetch on the first import whose scheme is
                            // refused; see IsSupportedSchemaLocation for the rule.
                            if (!IsSupportedSchemaLocation(uri, uri1))
                            {
                                throw new InvalidOperationException(string.Format("Unsupported schema location: {0}", uri1));
                            }
                            // Compares scheme, host and port only, ignoring case, so the WSDL
                            // credentials go to schemas on the same server and are cleared for any
                            // other, before each schema download.
                            bool sameServer = Uri.Compare(uri, uri1, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase) == 0;
                            webClient.Credentials = sameServer ? credentials : null;
                            Trace(string.Format("Loading WSDL Schema {0}", uri1));
                            using (Stream stream = webClient.OpenRead(uri1))
                            {
                                using (StreamReader streamReader = new StreamReader(stream))
                                {
                                    string schemaText = streamReader.ReadToEnd();
                                    // The same resolved schema URI imported twice, whether by one
                                    // schema or by different schemas in the WSDL, is stored once.
                                    wsdlInfo.Schemas[uri1] = schemaText;
                                }
                            }
                        }
                    }
                }

                return wsdlInfo;
            }
        }

        /// <summary>
        /// Builds a proxy from WsdlInfo text alone. When the importer generates no code it traces
        /// and returns a result whose assembly and service type are null and source is empty,
        /// without throwing, so callers must check those values.
        /// </summary>
        private Wsdl2AssemblyResults CreateAssembly( WsdlInfo wsdlInfo, WebServiceProtocols protocol, string nameSpace )
        {
            Assembly assembly = null;
            Type type = null;
            string Result = string.Empty;

            ServiceDescription serviceDescription = ReadServiceDescription(wsdlInfo.Wsdl);

            ServiceDescriptionImporter serviceDescriptionImporter = new ServiceDescriptionImporter();
            serviceDescriptionImporter.AddServiceDescription(serviceDescription, null, null);

            // Each stored schema is re-parsed and handed to the importer so types referenced from
            // the WSDL resolve; DTDs are ignored, and XmlSchema.Read with no handler throws on a
            // schema error.
            foreach (KeyValuePair<Uri, string> schema in wsdlInfo.Schemas)
            {
                using (MemoryStream memoryStream = new MemoryStream(_encoding.GetBytes(schema.Value)))
                {
                    using (StreamReader streamReader = new StreamReader(memoryStream, _encoding))
                    {
                        XmlReaderSettings xmlReaderSetting = new XmlReaderSettings();
                        xmlReaderSetting.DtdProcessing = DtdProcessing.Ignore;
                        using (XmlReader xmlReader = XmlReader.Create(streamReader, xmlReaderSetting))
                        {
                            serviceDescriptionImporter.Schemas.Add(XmlSchema.Read(xmlReader, null));
                        }
                    }
                }
            }

            // Maps the protocol to the importer's protocol name; any other value throws before
            // code is generated.
            switch (protocol)
            {
                case WebServiceProtocols.HttpSoap:
                    {
                        serviceDescriptionImporter.ProtocolName = "Soap";
                        break;
                    }
                case WebServiceProtocols.HttpSoap12:
                    {
                        serviceDescriptionImporter.ProtocolName = "Soap12";
                        break;
                    }
                case WebServiceProtocols.HttpGet:
                    {
                        serviceDescriptionImporter.ProtocolName = "HttpGet";
                        break;
                    }
                case WebServiceProtocols.HttpPost:
                    {
                        serviceDescriptionImporter.ProtocolName = "HttpPost";
                        break;
                    }
                default:
                    {
                        throw new InvalidOperationException(string.Format("Unsupported protocol: {0}", protocol));
                    }
            }

            Trace("Creating proxy for the protocol " + serviceDescriptionImporter.ProtocolName);
            serviceDescriptionImporter.AddServiceDescription(serviceDescription, null, null);
            // Client style makes the importer emit proxy classes, and GenerateProperties makes the
            // data types expose properties.
            serviceDescriptionImporter.Style = ServiceDescriptionImportStyle.Client;
            serviceDescriptionImporter.CodeGenerationOptions = System.Xml.Serialization.CodeGenerationOptions.GenerateProperties;

            // The namespace name given by the caller becomes the namespace of every generated
            // type, and the results keep it so the types can be found later.
            CodeNamespace codeNamespace = new CodeNamespace();
            codeNamespace.Name = nameSpace;

            CodeCompileUnit codeCompileUnit = new CodeCompileUnit();
            codeCompileUnit.Namespaces.Add(codeNamespace);
            // Adding System.Data.dll lets generated code that uses types from that assembly
            // compile.
            codeCompileUnit.ReferencedAssemblies.Add("System.Data.dll");

            Trace("Creating proxy...");

            ServiceDescriptionImportWarnings serviceDescriptionImportWarning = serviceDescriptionImporter.Import(codeNamespace, codeCompileUnit);
            // These two results mean the WSDL gave nothing usable for this protocol; the method
            // skips compiling and returns empty results.
            if (serviceDescriptionImportWarning == ServiceDescriptionImportWarnings.NoCodeGenerated ||
                serviceDescriptionImportWarning == ServiceDescriptionImportWarnings.NoMethodsGenerated)
            {
                Trace("Did not generate proxy class for protocol " + serviceDescriptionImporter.ProtocolName + ", it may not be supported by the web service");
            }
            else
            {
                // A result of zero means no warnings. Any combination of the three tolerated flags
                // is accepted; any other flag counts as a failure and throws.
                if (serviceDescriptionImportWarning != 0)
                {
                    // For example, UnsupportedBindingsIgnored alone masks to zero and passes with
                    // a trace, while adding any flag outside the three tolerated ones leaves a
                    // nonzero value and throws.
                    if ((serviceDescriptionImportWarning & ~(ServiceDescriptionImportWarnings.OptionalExtensionsIgnored |
                        ServiceDescriptionImportWarnings.UnsupportedOperationsIgnored |
                        ServiceDescriptionImportWarnings.UnsupportedBindingsIgnored)) != 0)
                    {
                        string str = string.Format("Failed to generate client proxy: {0}", serviceDescriptionImportWarning);
                        Trace(str);
                        throw new Exception(str);
                    }
                    else
                    {
                        Trace("WARNING: WSDL contains optional extensions which were ignored. (Protocol: " + serviceDescriptionImporter.ProtocolName + ")");
                    }
                }

                // The same compile unit is first written out as C# text, kept as SourceCode, and
                // then compiled again from the DOM, so the stored source and the assembly come
                // from the same tree.
                using (CodeDomProvider codeDomProvider = CodeDomProvider.CreateProvider("CSharp"))
                {
                    CompilerParameters compilerParameter = new CompilerParameters();
                    // The assembly is produced in memory and loaded through CompiledAssembly
                    // rather than read from a file path by callers.
                    compilerParameter.GenerateInMemory = true;
                    using (StringWriter stringWriter = new StringWriter())
                    {
                        CodeGeneratorOptions codeGeneratorOption = new CodeGeneratorOptions();
                        codeDomProvider.GenerateCodeFromCompileUnit(codeCompileUnit, stringWriter, codeGeneratorOption);

                        Result = stringWriter.ToString();
                    }

                    Trace("Compiling proxy...");
                    // Compiler output is traced line by line whether or not compilation succeeded.
                    CompilerResults compilerResult = codeDomProvider.CompileAssemblyFromDom(compilerParameter, new CodeCompileUnit[] { codeCompileUnit });
                    foreach (string output in compilerResult.Output)
                    {
                        Trace(output);
                    }

                    // The Errors collection also holds warnings, so any entry in it, warning or
                    // error, is traced and then ends the method with an exception.
                    if (compilerResult.Errors.Count > 0)
                    {
                        Trace("Failed to compile generated proxy:");
                        foreach (CompilerError error in compilerResult.Errors)
                        {
                            Trace(error.ToString());
                        }
                        throw new Exception("Failed to compile generated proxy");
                    }

                    assembly = compilerResult.CompiledAssembly;
                    Trace("Generated assembly is: " + assembly.FullName);

                    // Takes the first type whose direct base is one of the three client classes; a
                    // type inheriting them further down is not matched, and with several services
                    // GetTypes order decides which one is chosen.
                    foreach (Type type1 in assembly.GetTypes())
                    {
                        if (type1.BaseType == typeof(SoapHttpClientProtocol) ||
                            type1.BaseType == typeof(HttpGetClientProtocol) ||
                            type1.BaseType == typeof(HttpPostClientProtocol))
                        {
                            type = type1;
                            break;
                        }
                    }

                    if (type != null)
                    {
                        Trace("Service class is: " + type.FullName);
                    }
                    else
                    {
                        string message = "Failed to find service class";
                        Trace(message);
                        throw new Exception(message);
                    }
                }
            }
            // On the no-code path assembly and type are still null and Result still empty here.
            return new Wsdl2AssemblyResults(wsdlInfo, nameSpace, assembly, protocol, type, Result);
        }

        /// <summary>
        /// Accepts a schema on the WSDL's own scheme, or on http or https. For example, a file
        /// schema imported from an http WSDL is refused, while a file schema from a file WSDL is
        /// accepted.
        /// </summary>
        private static bool IsSupportedSchemaLocation( Uri wsdlUri, Uri schemaUri )
        {
            return string.Equals(schemaUri.Scheme, wsdlUri.Scheme, StringComparison.OrdinalIgnoreCase) ||
                   schemaUri.Scheme == Uri.UriSchemeHttp ||
                   schemaUri.Scheme == Uri.UriSchemeHttps;
        }

        /// <summary>
        /// Called once in GetWsdl and again in CreateAssembly, because WsdlInfo keeps only text;
        /// ServiceDescription.Read throws when the text is not a valid WSDL.
        /// </summary>
        private ServiceDescription ReadServiceDescription( string wsdl )
        {
            ServiceDescription serviceDescription;
            using (MemoryStream memoryStream = new MemoryStream(_encoding.GetBytes(wsdl)))
            {
                using (StreamReader streamReader = new StreamReader(memoryStream, _encoding))
                {
                    Trace("Loading WSDL into a ServiceDescription");
                    serviceDescription = ServiceDescription.Read(streamReader);
                }
            }
            return serviceDescription;
        }

        /// <summary>
        /// Forwards to the sink with no filtering, so every message in the pipeline reaches it.
        /// </summary>
        void Trace( string msg )
        {
            _trace.Write(msg);
        }
    }

    //
    // Holds the context of what was loaded from the WSDL (the schemas, raw XML, and location of the WSDL)
    //
    public class WsdlInfo
    {
        /// <summary>
        /// Schemas starts empty so callers can use Count and the indexer without null checks; an
        /// inline-only WSDL leaves it empty.
        /// </summary>
        public WsdlInfo()
        {
            Schemas = new Dictionary<Uri, string>();
        }

        public Uri Location { get; set; }
        public string Wsdl { get; set; }
        /// <summary>
        /// Keys are resolved absolute schema URIs and values the downloaded schema text; writing
        /// the same key again replaces the earlier text.
        /// </summary>
        public Dictionary<Uri, string> Schemas { get; set; }
    }

    // -----------------------------------------------------------------------------------
    //
    // Class Wsdl2AssemblyResults
    //
    // -----------------------------------------------------------------------------------
    public class Wsdl2AssemblyResults
    {
        /// <summary>
        /// Set once in the constructor; only the Location inside _wsdlInfo can change afterwards,
        /// through WsdlLocation.
        /// </summary>
        private WsdlInfo _wsdlInfo;
        private string _nameSpace;
        private Assembly _assembly;
        private WebServiceProtocols _protocol;
        private Type _serviceType;
        private string _sourceCode;

        public Wsdl2AssemblyResults(WsdlInfo wsdlInfo, string nameSpace, Assembly assembly, WebServiceProtocols protocol, Type serviceType, string sourceCode)
        {
            _wsdlInfo = wsdlInfo;
            _nameSpace = nameSpace;
            _assembly = assembly;
            _protocol = protocol;
            _serviceType = serviceType;
            _sourceCode = sourceCode;
        }

        /// <summary>
        /// Reads and writes the shared WsdlInfo, so setting it also changes Location for any other
        /// holder of that WsdlInfo.
        /// </summary>
        public Uri WsdlLocation
        {
            get { return _wsdlInfo.Location; }
            set { _wsdlInfo.Location = value; }
        }

        public string Wsdl
        {
            get { return _wsdlInfo.Wsdl; }
        }

        public string NameSpace
        {
            get { return _nameSpace; }
        }

        /// <summary>
        /// Null when the importer generated no code for the protocol.
        /// </summary>
        public Assembly Assembly
        {
            get { return _assembly; }
        }

        public WebServiceProtocols Protocol
        {
            get { return _protocol; }
        }

        /// <summary>
        /// The generated client type used to call the service; null in the same case as Assembly.
        /// </summary>
        public Type ServiceType
        {
            get { return _serviceType; }
        }

        /// <summary>
        /// The C# text generated from the same compile unit that was compiled; empty when no code
        /// was generated.
        /// </summary>
        public string SourceCode
        {
            get { return _sourceCode; }
        }
    }
}

namespace Meldanix.Server.Workflow.CallWCFServiceHelpers
{
    /// <summary>
    /// Carries the endpoint name as a property and in the formatted message, so handlers can read
    /// it without parsing text.
    /// </summary>
    public class InvalidEndPointNameException : Exception
    {
        public InvalidEndPointNameException(string endPointName)
            :base( string.Format( "The end point '{0}' cannot be found.", endPointName ) )
        {
            EndPointName = endPointName;
        }

        public string EndPointName { get; private set; }
    }

    /// <summary>
    /// Carries the client type name as a property and in the formatted message.
    /// </summary>
    public class ServiceClientTypeNotFoundException : Exception
    {
        public ServiceClientTypeNotFoundException(string serviceClientTypeName)
            : base(string.Format("The service client type '{0}' cannot be found.", serviceClientTypeName))
        {
            ServiceClientTypeName = serviceClientTypeName;
        }

        public string ServiceClientTypeName { get; private set; }
    }
}

/*
 * Fetches a web service's metadata over disco, HTTP GET or WS-MetadataExchange, imports its
 * contracts and endpoints, and compiles a client proxy assembly in memory from the generated code.
 * Data runs from GetServiceMetadata through ServiceMetadataInformation.Create into
 * CreateProxyClientAssembly. GetServiceMetadataAsXml then describes that assembly as XML,
 * reflecting over its types through the recursive AddTypeMemberList/AddTypeMember pair, which
 * MaxNestingDepth caps. TestWCFServiceMethod builds the same assembly, rewrites the Value nodes of
 * the caller's method XML and hands the document to WCFServiceInvokeHelper. The status callback is
 * raised before each stage, and the cancellation token is checked between most of them.
 */
namespace Meldanix.Server.Workflow.CallWCFServiceHelpers;

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Discovery;
using System.Xml;
using System.Xml.Schema;


using CompilerResults = System.CodeDom.Compiler.CompilerResults;

using Microsoft.CSharp;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.ServiceModel.Channels;
using System.Net;
using System.ServiceModel.Description;
using System.ServiceModel;

public static class WCFServiceHelper
{
    /// <summary>
    /// Stages reported through the status callback, in the order the public methods reach them;
    /// only TestWCFServiceMethod reports InvokingServiceMethod.
    /// </summary>
    public enum State
    {
        RetrievingMetadata,
        ProcessingMetadata,
        CreatingProxyClient,
        GeneratingXmlDescribingProxyClient,
        InvokingServiceMethod
    }

    /// <summary>
    /// Holds the imported contracts and endpoints plus the one code generator that has emitted
    /// proxy code for every contract; the constructor is private, so instances come only from
    /// Create.
    /// </summary>
    private class ServiceMetadataInformation
    {
        private Collection<ContractDescription> _contractList;
        private ServiceEndpointCollection _endpointList;
        private ServiceContractGenerator _generator;

        public IEnumerable<ContractDescription> Contracts
        {
            get { return _contractList; }
        }

        public ServiceContractGenerator Generator
        {
            get { return _generator; }
        }

        public ServiceEndpointCollection EndPoints
        {
            get { return _endpointList; }
        }

        private ServiceMetadataInformation()
        {
        }

        /// <summary>
        /// Maps each imported contract to the endpoints whose Contract is that same description
        /// object; Create fills it once per contract, so a contract with no endpoints maps to an
        /// empty array and TryGetEndPoints still succeeds for it.
        /// </summary>
        private Dictionary<ContractDescription, IEnumerable<ServiceEndpoint>> _contract2Endpoint = new Dictionary<ContractDescription, IEnumerable<ServiceEndpoint>>();

        public bool TryGetEndPoints(ContractDescription contract, out IEnumerable<ServiceEndpoint> endpointList)
        {
            return _contract2Endpoint.TryGetValue(contract, out endpointList);
        }

        /// <summary>
        /// A single WsdlImporter supplies both contracts and endpoints, and every contract goes
        /// into one shared generator, so its TargetCompileUnit ends up holding the code for all of
        /// them.
        /// </summary>
        public static ServiceMetadataInformation Create(IWorkflowTraceByRef trace, MetadataSet serviceMetadata)
        {
            ServiceMetadataInformation result = new ServiceMetadataInformation();
            WsdlImporter importer = new WsdlImporter(serviceMetadata);

            trace.Write("Importing all contracts...");
            result._contractList = importer.ImportAllContracts();
            trace.Write("Importing all end points...");
            result._endpointList = importer.ImportAllEndpoints();

            result._generator = new ServiceContractGenerator();
            foreach (ContractDescription contract in result._contractList)
            {
                trace.Write("Generating service contract type for {0}...", contract.Name);
                result._generator.GenerateServiceContractType(contract);

                // Errors accumulates on the shared generator, and any entry, warnings included,
                // aborts the import at the first contract that adds one.
                if (result._generator.Errors.Count != 0)
                {
                    throw new Exception("Failed to generate type for contract: " + contract.Name);
                }

                result._contract2Endpoint.Add(
                    contract,
                    result._endpointList.Where(se => se.Contract == contract).ToArray());
            }

            return result;
        }
    }

    /// <summary>
    /// Largest number of ancestors a NestedItem may have before AddTypeMember stops describing
    /// members; NestedLevelExceeded compares against it.
    /// </summary>
    public const long MaxNestingDepth = 10;

    /// <summary>
    /// Returns the XML built by CreateMetadataXml, and through endPoints the endpoints imported
    /// inside GetServiceAssembly.
    /// </summary>
    public static string GetServiceMetadataAsXml(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ServiceMetadataProtocol protocol,
        ICredentials authCredentials,
        long? requestTimeout,
        out ServiceEndpointCollection endPoints,
        Action<State> fnStatusCallback,
        CancellationToken cancelToken)
    {
        // Get the metadata about the service
        fnStatusCallback(State.RetrievingMetadata);
        // The contract list used for the XML comes from this import. The compiled assembly comes
        // from a separate retrieval and import inside GetServiceAssembly, and CreateMetadataXml
        // pairs the two by contract name rather than by object.
        MetadataSet serviceMetadata = GetServiceMetadata(trace, serviceLocation, protocol, authCredentials, requestTimeout);
        cancelToken.ThrowIfCancellationRequested();

        // Process the metadata to get the service information
        fnStatusCallback(State.ProcessingMetadata);
        ServiceMetadataInformation info = ServiceMetadataInformation.Create(trace, serviceMetadata);
        cancelToken.ThrowIfCancellationRequested();

        // Generate and compile the proxy client code
        fnStatusCallback(State.CreatingProxyClient);
        // GetServiceAssembly raises RetrievingMetadata, ProcessingMetadata and CreatingProxyClient
        // again through the same callback, so a listener sees those stages twice on this path.
        Assembly assembly = GetServiceAssembly(trace, serviceLocation, protocol, authCredentials, requestTimeout, out endPoints, fnStatusCallback, cancelToken);
        cancelToken.ThrowIfCancellationRequested();

        // Create the service metadata xml
        fnStatusCallback(State.GeneratingXmlDescribingProxyClient);
        return CreateMetadataXml(trace, info, assembly, cancelToken);
    }

    /// <summary>
    /// Runs retrieval, import and compilation in that order and returns the in-memory assembly.
    /// Cancellation is checked after retrieval and after import, and compilation runs to completion
    /// once started.
    /// </summary>
    public static Assembly GetServiceAssembly(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ServiceMetadataProtocol protocol,
        ICredentials authCredentials,
        long? requestTimeout,
        out ServiceEndpointCollection endPoints,
        Action<State> fnStatusCallback,
        CancellationToken cancelToken)
    {
        // Get the metadata about the service
        fnStatusCallback(State.RetrievingMetadata);
        MetadataSet serviceMetadata = GetServiceMetadata(trace, serviceLocation, protocol, authCredentials, requestTimeout);
        cancelToken.ThrowIfCancellationRequested();

        // Process the metadata to get the service information
        fnStatusCallback(State.ProcessingMetadata);
        ServiceMetadataInformation info = ServiceMetadataInformation.Create(trace, serviceMetadata);
        cancelToken.ThrowIfCancellationRequested();

        // Generate and compile the proxy client code
        fnStatusCallback(State.CreatingProxyClient);
        Assembly assembly = CreateProxyClientAssembly(trace, info, cancelToken);

        endPoints = info.EndPoints;
        return assembly;
    }

    /// <summary>
    /// Splits at the first backslash. For example, "DOMAIN\name" gives domain "DOMAIN" and user
    /// "name", "a\b\c" gives domain "a" and user "b\c", and a name without a backslash gets no
    /// domain. A null userName throws from IndexOf.
    /// </summary>
    public static NetworkCredential CreateNetworkCredential(
        string userName,
        string password)
    {
        NetworkCredential networkCredentials;

        int index = userName.IndexOf('\\');
        if (index != -1)
        {
            string domain = userName.Substring(0, index);
            networkCredentials = new NetworkCredential(userName.Substring(index + 1), password, domain);
        }
        else
        {
            networkCredentials = new NetworkCredential(userName, password);
        }

        return networkCredentials;
    }

    #region Helpers

    /// <summary>
    /// Dispatches on protocol; any value other than the three handled ones throws.
    /// </summary>
    private static MetadataSet GetServiceMetadata(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ServiceMetadataProtocol protocol,
        ICredentials authCredentials,
        long? requestTimeout)
    {
        trace.Write("Retrieving meta data for service {0}...", serviceLocation);

        MetadataSet metaData;

        switch (protocol)
        {
            case ServiceMetadataProtocol.Disco:
                metaData = GetMetadataUsingDisco(trace, serviceLocation, authCredentials, requestTimeout);
                break;

            case ServiceMetadataProtocol.HttpGet:
                metaData = GetMetadataUsingHttpGet(trace, serviceLocation, authCredentials, requestTimeout);
                break;

            case ServiceMetadataProtocol.MetadataExchange:
                metaData = GetMetadataUsingMex(trace, serviceLocation, authCredentials, requestTimeout);
                break;

            default:
                throw new Exception("Unsupported protocol: " + protocol);
        }

        return metaData;
    }

    /// <summary>
    /// Starts discovery at the absolute URI, resolves every referenced document, and wraps each
    /// result in a MetadataSection chosen by the document's runtime type.
    /// </summary>
    private static MetadataSet GetMetadataUsingDisco(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ICredentials authCredentials,
        long? requestTimeout)
    {
        trace.Write("Using the disco protocol...");
        using (DiscoveryClientProtocol discoveryClient = new DiscoveryClientProtocol())
        {
            // allow use of the session token cookies, and 
            // apply default credentials for http authentication
            discoveryClient.UseDefaultCredentials = true;

            // allow us to follow redirects
            discoveryClient.AllowAutoRedirect = true;

            // timeout on the waiting for response (in milliseconds)
            if (requestTimeout.HasValue)
            {
                // requestTimeout is in seconds, while Timeout takes milliseconds, so 30 becomes
                // 30000.
                discoveryClient.Timeout = (int)(requestTimeout.Value * 1000);
            }

            // Use explicit credentials if specified
            if (authCredentials != null)
            {
                // Explicit credentials replace the default ones set above, so the request no
                // longer carries the process identity.
                discoveryClient.UseDefaultCredentials = false;
                discoveryClient.Credentials = authCredentials;
                if (authCredentials is NetworkCredential credential)
                {
                    trace.Write("Authentication user: {0}, domain: {1}", credential.UserName, credential.Domain);
                }
            }

            trace.Write("Discovering meta data documents");
            // ResolveAll must follow DiscoverAny so that Documents holds the referenced WSDL and
            // schema documents, not only the starting document.
            discoveryClient.DiscoverAny(serviceLocation.AbsoluteUri);

            // Initiate the ResolveAll method which will request the ?schema or ? wsdl documents if needed.
            discoveryClient.ResolveAll();

            // Get the results in the form of a documents object and jam into the metadata set
            MetadataSet metadata = new MetadataSet();

            // Each document is tried as a WSDL service description, then as a schema, then as a
            // WS-Policy element; anything else is added as a raw MetadataSection with only
            // Metadata set.
            foreach (string documentName in discoveryClient.Documents.Keys)
            {
                object document = discoveryClient.Documents[documentName];
                System.Web.Services.Description.ServiceDescription serviceDescription = document as System.Web.Services.Description.ServiceDescription;
                XmlSchema schema = document as XmlSchema;
                XmlElement policy = document as XmlElement;

                if (serviceDescription != null)
                {
                    trace.Write("Discovered service description: {0}", documentName);
                    metadata.MetadataSections.Add(MetadataSection.CreateFromServiceDescription(serviceDescription));
                }
                else if (schema != null)
                {
                    trace.Write("Discovered schema: {0}", documentName);
                    metadata.MetadataSections.Add(MetadataSection.CreateFromSchema(schema));
                }
                else if (policy != null && IsPolicyElement(policy))
                {
                    trace.Write("Discovered policy: {0}", documentName);
                    metadata.MetadataSections.Add(MetadataSection.CreateFromPolicy(policy, null));
                }
                else
                {
                    trace.Write("Discovered: {0}", documentName);
                    metadata.MetadataSections.Add(
                        new MetadataSection()
                        {
                            Metadata = discoveryClient.Documents[documentName]
                        });
                }
            }

            return metadata;
        }
    }

    /// <summary>
    /// Here requestTimeout becomes whole seconds of OperationTimeout, so 30 gives 30 seconds.
    /// </summary>
    private static MetadataSet GetMetadataUsingHttpGet(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ICredentials authCredentials,
        long? requestTimeout)
    {
        trace.Write("Using the http get protocol...");
        MetadataExchangeClient mex = new MetadataExchangeClient(serviceLocation, MetadataExchangeClientMode.HttpGet);
        mex.HttpCredentials = authCredentials;  // null is OK
        if (requestTimeout.HasValue)
        {
            mex.OperationTimeout = new TimeSpan(0, 0, (int)requestTimeout.Value);
        }
        if (authCredentials is NetworkCredential credential)
        {
            trace.Write("Authentication user: {0}, domain: {1}", credential.UserName, credential.Domain);
        }

        return mex.GetMetadata();
    }

    /// <summary>
    /// Same as the HTTP GET retrieval except for the client mode; in both, the credentials are
    /// applied as HTTP credentials.
    /// </summary>
    private static MetadataSet GetMetadataUsingMex(
        IWorkflowTraceByRef trace,
        Uri serviceLocation,
        ICredentials authCredentials,
        long? requestTimeout)
    {
        trace.Write("Using the metadata exchange (mex) protocol...");
        MetadataExchangeClient mex = new MetadataExchangeClient(serviceLocation, MetadataExchangeClientMode.MetadataExchange);
        mex.HttpCredentials = authCredentials;  // null is OK
        if (requestTimeout.HasValue)
        {
            mex.OperationTimeout = new TimeSpan(0, 0, (int)requestTimeout.Value);
        }
        if (authCredentials is NetworkCredential credential)
        {
            trace.Write("Authentication user: {0}, domain: {1}", credential.UserName, credential.Domain);
        }

        return mex.GetMetadata();
    }

    /// <summary>
    /// Compiles the generator's TargetCompileUnit with the C# CodeDom provider against the listed
    /// framework assemblies, in memory, so no assembly file is written. Any entry in Errors,
    /// warnings included, is traced one by one and then raised as an exception.
    /// </summary>
    private static Assembly CreateProxyClientAssembly(
        IWorkflowTraceByRef trace,
        ServiceMetadataInformation serviceInfo,
        CancellationToken cancelToken)
    {
        trace.Write("Creating client side proxy assembly...");

        using (CodeDomProvider provider = CodeDomProvider.CreateProvider("C#"))
        {
            CompilerParameters compParms = new CompilerParameters(
                new string[] {
                    "System.dll",
                    "System.Core.dll",
                    "System.Data.dll",
                    "System.Data.DataSetExtensions.dll",
                    "System.Runtime.Serialization.dll",
                    "System.ServiceModel.dll",
                    "System.Xml.dll",
                    "System.Xml.Linq.dll"});

            compParms.GenerateInMemory = true;

            CompilerResults results = provider.CompileAssemblyFromDom(compParms, serviceInfo.Generator.TargetCompileUnit);

            if (results.Errors.Count != 0)
            {
                trace.Write("Client side proxy failed to compile with {0} errors", results.Errors.Count);
                foreach (CompilerError error in results.Errors)
                {
                    trace.WriteError(error.ErrorText);
                }

                throw new Exception("Errors were encounters while compiling the service client.");
            }

            return results.CompiledAssembly;
        }
    }

    /// <summary>
    /// Writes a WebServiceInformation root containing a Contracts element, with one Contract
    /// element per matched client class. Each Contract holds EndPoints and Methods children.
    /// Contracts, endpoints and operations are each sorted by Name, so repeated calls on the same
    /// metadata give the same order.
    /// </summary>
    private static string CreateMetadataXml(
        IWorkflowTraceByRef trace,
        ServiceMetadataInformation serviceInfo,
        Assembly proxyClientAssembly,
        CancellationToken cancelToken)
    {
        trace.Write("Creating service meta data as xml...");
        StringBuilder xmlBuilder = new StringBuilder();
        XmlWriterSettings xmlSettings = new XmlWriterSettings()
        {
            Encoding = Encoding.UTF8,
            OmitXmlDeclaration = true
        };

        using (XmlWriter xmlWriter = XmlWriter.Create(xmlBuilder, xmlSettings))
        {
            xmlWriter.WriteStartElement("WebServiceInformation");

            // Contracts
            xmlWriter.WriteStartElement("Contracts");
            foreach (ContractDescription contractDescription in serviceInfo.Contracts.OrderBy((o) => o.Name))
            {
                trace.Write("Processing contract {0}...", contractDescription.Name);

                // Find the client side proxy class/type, method, and method's parameters
                foreach (Type clientSideProxyType in proxyClientAssembly.GetTypes())
                {
                    Type contractInterfaceType = clientSideProxyType.GetInterface(contractDescription.Name);
                    if (clientSideProxyType.IsClass && contractInterfaceType != null &&
                        clientSideProxyType.GetInterface(typeof(ICommunicationObject).Name) != null)
                    {
                        trace.Write("Service client for contract {0} is {1}", contractDescription.Name, clientSideProxyType.FullName);
                        xmlWriter.WriteStartElement("Contract");
                        xmlWriter.WriteAttributeString("name", contractDescription.Name);
                        xmlWriter.WriteAttributeString("serviceClient", clientSideProxyType.FullName);

                        // EndPoints
                        if (serviceInfo.TryGetEndPoints(contractDescription, out IEnumerable<ServiceEndpoint> endpointList))
                        {
                            xmlWriter.WriteStartElement("EndPoints");
                            foreach (ServiceEndpoint endpoint in endpointList.OrderBy((o) => o.Name))
                            {
                                trace.Write("Processing end point {0} (address: {1})...", endpoint.Name, endpoint.Address);

                                xmlWriter.WriteStartElement("EndPoint");
                                xmlWriter.WriteAttributeString("name", endpoint.Name);
                                xmlWriter.WriteAttributeString("bindingType", endpoint.Binding.GetType().FullName);
                                xmlWriter.WriteAttributeString("address", endpoint.Address.Uri.ToString());
                                xmlWriter.WriteEndElement();
                            }

                            xmlWriter.WriteEndElement();
                        }

                        trace.Write("Processing {0} methods...", contractDescription.Operations.Count);

                        // MethodList
                        xmlWriter.WriteStartElement("Methods");
                        foreach (OperationDescription operationDescription in contractDescription.Operations.OrderBy((o) => o.Name))
                        {
                            // Operations are matched to client methods by name alone; an operation
                            // with no public method of that name is skipped without output.
                            MethodInfo methodInfo = clientSideProxyType.GetMethod(operationDescription.Name);
                            if (methodInfo != null)
                            {
                                xmlWriter.WriteStartElement("Method");
                                xmlWriter.WriteAttributeString("name", methodInfo.Name);

                                // ReturnValue
                                AddMethodReturnValue(xmlWriter, proxyClientAssembly, methodInfo);

                                // Method Parameter List
                                AddMethodParameterList(xmlWriter, proxyClientAssembly, methodInfo);

                                // MethodFaults
                                AddMethodFaults(xmlWriter, proxyClientAssembly, methodInfo, contractInterfaceType);

                                xmlWriter.WriteEndElement();
                            }
                        }

                        xmlWriter.WriteEndElement();

                        xmlWriter.WriteEndElement();
                        // Checked after each completed Contract element, so a cancel ends the
                        // document part-way, and the exception leaves through the using block.
                        cancelToken.ThrowIfCancellationRequested();
                    }
                }

            }
            xmlWriter.WriteEndElement();

            xmlWriter.WriteEndElement();
        }

        return xmlBuilder.ToString();
    }

    /// <summary>
    /// Writes nothing for void. Otherwise it records the resolved type name, its TypeCode as an
    /// integer, and the array and nullable flags, then either a member or enum list, or an empty
    /// Mapping element when AddTypeMemberList returns false.
    /// </summary>
    private static void AddMethodReturnValue(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        MethodInfo methodInfo)
    {
        if (methodInfo.ReturnType == typeof(void))
        {
            // no return value to add
            return;
        }

        string returnTypeName;
        Type returnType;
        bool isArray;
        bool isNullable;

        returnTypeName = ParsePropertyType(proxyClientAssembly, methodInfo.ReturnType, out returnType, out isArray, out isNullable);

        xmlWriter.WriteStartElement("ReturnValue");
        xmlWriter.WriteAttributeString("type", returnTypeName);
        // Type.GetTypeCode gives Empty (0) when returnType is null, which happens when
        // ParsePropertyType can resolve the name neither in the proxy assembly nor through
        // Type.GetType.
        xmlWriter.WriteAttributeString("typeCode", Convert.ToString((int)Type.GetTypeCode(returnType)));
        xmlWriter.WriteAttributeString("isArray", Convert.ToString(isArray));
        xmlWriter.WriteAttributeString("isNullable", Convert.ToString(isNullable));

        if (!AddTypeMemberList(xmlWriter, proxyClientAssembly, returnTypeName, null))
        {
            xmlWriter.WriteElementString("Mapping", string.Empty);
        }

        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Writes one Parameter element per parameter in declaration order; a method without parameters
    /// still gets an empty ParameterList.
    /// </summary>
    private static void AddMethodParameterList(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        MethodInfo methodInfo)
    {
        xmlWriter.WriteStartElement("ParameterList");

        foreach (ParameterInfo parameterInfo in methodInfo.GetParameters())
        {
            AddMethodParameter(xmlWriter, proxyClientAssembly, methodInfo, parameterInfo);
        }

        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Resolves the type like ParsePropertyType, but first strips the by-ref and array markers from
    /// the name. Example: a ref int? parameter is named "System.Nullable`1[[System.Int32,
    /// ...]]&amp;". Stripping leaves the nullable name, which is not in the proxy assembly, so
    /// Type.GetType resolves it and it unwraps to type "System.Int32" with isNullable true and
    /// direction "ref".
    /// </summary>
    private static void AddMethodParameter(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        MethodInfo methodInfo,
        ParameterInfo parameterInfo)
    {
        bool isIn;
        bool isOut;
        bool isArray;
        bool isNullable = false;

        string parameTypeName = ParseParameterType(parameterInfo, out isIn, out isOut, out isArray);

        Type parameType = proxyClientAssembly.GetType(parameTypeName);
        if (parameType == null)
        {
            parameType = Type.GetType(parameTypeName);
            if (parameType != null && WorkflowServiceUtility.IsNullable(parameType))
            {
                parameType = Nullable.GetUnderlyingType(parameType);
                parameTypeName = parameType.FullName;
                isNullable = true;
            }
        }

        xmlWriter.WriteStartElement("Parameter");
        xmlWriter.WriteAttributeString("name", parameterInfo.Name);
        xmlWriter.WriteAttributeString("type", parameTypeName);
        xmlWriter.WriteAttributeString("typeCode", Convert.ToString((int)Type.GetTypeCode(parameType)));
        // A plain parameter gives "in", a by-ref parameter marked IsOut gives "out", and any other
        // by-ref parameter gives "ref".
        xmlWriter.WriteAttributeString("direction", isIn && isOut ? "ref" : isIn ? "in" : "out");
        xmlWriter.WriteAttributeString("isArray", Convert.ToString(isArray));
        xmlWriter.WriteAttributeString("isNullable", Convert.ToString(isNullable));

        if (!AddTypeMemberList(xmlWriter, proxyClientAssembly, parameTypeName, null))
        {
            xmlWriter.WriteElementString("Mapping", string.Empty);
        }

        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Fault contract attributes sit on the contract interface's method rather than on the client
    /// class, so the method is looked up on the interface by name; no such method, or no
    /// attributes, means no FaultList.
    /// </summary>
    private static void AddMethodFaults(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        MethodInfo methodInfo,
        Type contractInterfaceType)
    {
        var contractInterfaceMethodInfo = contractInterfaceType.GetMethod(methodInfo.Name);
        if (contractInterfaceMethodInfo == null)
        {
            return;
        }

        FaultContractAttribute[] faultContractAttributes = contractInterfaceMethodInfo.GetCustomAttributes(
            typeof(FaultContractAttribute),
            false).Cast<FaultContractAttribute>().ToArray();

        if (faultContractAttributes.Length != 0)
        {
            xmlWriter.WriteStartElement("FaultList");
            foreach (FaultContractAttribute faultContract in faultContractAttributes)
            {
                xmlWriter.WriteStartElement("Fault");
                xmlWriter.WriteAttributeString("name", faultContract.Name);
                xmlWriter.WriteAttributeString("type", faultContract.DetailType.FullName);
                // The result is ignored here, so a fault detail type outside the proxy assembly
                // gets no Mapping element, unlike return values and parameters.
                AddTypeMemberList(xmlWriter, proxyClientAssembly, faultContract.DetailType.FullName, null);
                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        return;
    }

    /// <summary>
    /// Returns true only when a TypeMemberList was written. An enum writes an EnumValueList and
    /// still returns false, so callers add an empty Mapping after it; a type absent from the proxy
    /// assembly writes nothing and returns false.
    /// </summary>
    private static bool AddTypeMemberList(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        string typeName,
        NestedItem parent)
    {
        bool typeCreated = false;

        Type typeInProxyClientAssembly = proxyClientAssembly.GetType(typeName, false);
        if (typeInProxyClientAssembly != null &&
            typeInProxyClientAssembly.IsEnum)
        {
            AddEnumValueList(xmlWriter, proxyClientAssembly, typeInProxyClientAssembly);
            return false;
        }
        typeCreated = typeInProxyClientAssembly != null;
        if (!typeCreated)
        {
            // Don't have the type so return immediately
            return false;
        }

        xmlWriter.WriteStartElement("TypeMemberList");

        // Links a new NestedItem to the caller's item, so the chain length tracks the recursion
        // depth; top-level calls pass a null parent and start at zero ancestors.
        NestedItem nextType = new NestedItem(typeName, parent);
        AddTypeMember(xmlWriter, proxyClientAssembly, typeInProxyClientAssembly, nextType);

        xmlWriter.WriteEndElement();

        return typeCreated;
    }

    /// <summary>
    /// Walks the public properties of type and recurses through AddTypeMemberList for each
    /// property's resolved type, passing item down as the parent.
    /// </summary>
    private static void AddTypeMember(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        Type type,
        NestedItem item)
    {
        foreach (PropertyInfo propertyInfo in type.GetProperties())
        {
            // Property
            Type propertyType;
            bool isArray;
            bool isNullable;
            string propertyTypeName =
                ParsePropertyType(proxyClientAssembly, propertyInfo.PropertyType, out propertyType, out isArray, out isNullable);

            // ExtensionDataObject properties on the generated data contracts are left out of the
            // description.
            if (string.Equals(propertyTypeName, "System.Runtime.Serialization.ExtensionDataObject", StringComparison.Ordinal))
            {
                continue;
            }

            // Example: the top-level item has 0 ancestors. An item with 11 ancestors exceeds
            // MaxNestingDepth of 10, so that type's TypeMemberList stays empty. A self-referencing
            // type therefore stops here, and the return also skips every remaining property.
            if (item != null && NestedLevelExceeded(item))
            {
                return;
            }

            xmlWriter.WriteStartElement("TypeMember");
            xmlWriter.WriteAttributeString("name", propertyInfo.Name);
            xmlWriter.WriteAttributeString("type", propertyTypeName);
            xmlWriter.WriteAttributeString("typeCode", Convert.ToString((int)Type.GetTypeCode(propertyType)));
            xmlWriter.WriteAttributeString("isArray", Convert.ToString(isArray));
            xmlWriter.WriteAttributeString("isNullable", Convert.ToString(isNullable));

            if (!AddTypeMemberList(xmlWriter, proxyClientAssembly, propertyTypeName, item))
            {
                xmlWriter.WriteElementString("Mapping", string.Empty);
            }

            xmlWriter.WriteEndElement();
        }
    }

    /// <summary>
    /// GetFields on an enum also returns the instance value__ field, which has a special name and
    /// is skipped; only member names are written, not their numeric values.
    /// </summary>
    private static void AddEnumValueList(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        Type enumType)
    {
        xmlWriter.WriteStartElement("EnumValueList");

        FieldInfo[] fields = enumType.GetFields();
        foreach (FieldInfo fieldInfo in fields)
        {
            if (!fieldInfo.IsSpecialName)
            {
                AddEnumValue(xmlWriter, proxyClientAssembly, fieldInfo);
            }
        }

        xmlWriter.WriteEndElement();
    }

    private static void AddEnumValue(
        XmlWriter xmlWriter,
        Assembly proxyClientAssembly,
        FieldInfo fieldInfo)
    {
        xmlWriter.WriteStartElement("EnumValue");
        xmlWriter.WriteAttributeString("name", fieldInfo.Name);
        xmlWriter.WriteEndElement();
    }

    /// <summary>
    /// Example: an out string[] parameter is named "System.String[]&amp;", which gives
    /// "System.String" with isIn false, isOut true and isArray true. Only one trailing "[]" is
    /// removed, so "System.Int32[][]" becomes "System.Int32[]".
    /// </summary>
    private static string ParseParameterType(
        ParameterInfo parameterInfo,
        out bool isIn,
        out bool isOut,
        out bool isArray)
    {
        string parameTypeName = parameterInfo.ParameterType.FullName;

        if (parameTypeName.EndsWith("&"))
        {
            // ref or out parameter
            parameTypeName = parameTypeName.Substring(0, parameTypeName.Length - 1);

            isIn = !parameterInfo.IsOut;
            isOut = true;
        }
        else
        {
            // jus an "in" parameter
            isIn = true;
            isOut = false;
        }

        isArray = parameTypeName.EndsWith("[]");
        if (isArray)
        {
            parameTypeName = parameTypeName.Substring(0, parameTypeName.Length - 2);
        }

        return parameTypeName;
    }

    public delegate string TextTokenExpander(string text);
    /// <summary>
    /// Builds the proxy assembly, selects the endpoint whose name equals endPointName by
    /// case-sensitive ordinal comparison, configures the invoke helper, rewrites the method XML and
    /// invokes. A missing endpoint throws InvalidEndPointNameException before any XML is read.
    /// </summary>
    public static WCFServiceInvokeHelper.InvokeResult TestWCFServiceMethod(
        IWorkflowTraceByRef trace,
        TextTokenExpander tokenExpander,
        Uri serviceLocation,
        string serviceClientTypeName,
        ServiceMetadataProtocol metadataProtocol,
        string endPointName,
        bool useCustomEndPoint,
        string customEndPoint,
        NetworkCredential authCredentials,
        long? requestTimeout,
        string xmlMethod,
        Action<State> fnStatusCallback,
        CancellationToken cancelToken,
        WCFServiceInvokeHelper.InvokeOptions options = null)
    {
        trace.Write("Testing WCF service method call...");

        ServiceEndpointCollection allEndPoint;
        Assembly assembly = GetServiceAssembly(trace, serviceLocation, metadataProtocol, authCredentials, requestTimeout, out allEndPoint, fnStatusCallback, cancelToken);

        ServiceEndpoint serviceEndPoint =
            allEndPoint.FirstOrDefault((o) => string.Equals(endPointName, o.Name, StringComparison.Ordinal));
        if (serviceEndPoint == null)
        {
            throw new InvalidEndPointNameException(endPointName);
        }

        WCFServiceInvokeHelper callServiceHelper = new WCFServiceInvokeHelper(trace, assembly, serviceClientTypeName, serviceEndPoint);
        callServiceHelper.RequestTimeout = requestTimeout;
        callServiceHelper.AuthCredentials = authCredentials;
        if (useCustomEndPoint)
        {
            // The custom address is set only when useCustomEndPoint is true; otherwise
            // customEndPoint is ignored.
            callServiceHelper.UseCustomEndPointAdress = true;
            callServiceHelper.CustomEndPointAddress = customEndPoint;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver and DTDs ignored, loading the caller's XML does not fetch external
        // entities or documents.
        xmlDoc.XmlResolver = null;
        XmlReaderSettings xmlReaderSettings = new XmlReaderSettings();
        xmlReaderSettings.DtdProcessing = DtdProcessing.Ignore;
        using (StringReader stringReader = new StringReader(xmlMethod))
        using (XmlReader xmlReader = XmlReader.Create(stringReader, xmlReaderSettings))
        {
            xmlDoc.Load(xmlReader);
        }

        // Fixup some things:
        // - Parse Parameter Token substituted by the caller
        // - Convert any parameters that are marked as array +++
        foreach (XmlNode xmlValue in xmlDoc.SelectNodes("//Value").Cast<XmlNode>().ToList())
        {
            HandleParseTokensAndIsArrayAttribute(xmlValue, tokenExpander);
        }

        trace.Write("Starting test call...");

        fnStatusCallback(State.InvokingServiceMethod);
        return callServiceHelper.Invoke(xmlDoc, true, options);
    }

    /// <summary>
    /// Accepts only the 2004/09 WS-Policy namespace and the W3C WS-Policy namespace, with the local
    /// name exactly "Policy".
    /// </summary>
    private static bool IsPolicyElement(XmlElement policy)
    {
        if (policy.NamespaceURI != "http://schemas.xmlsoap.org/ws/2004/09/policy" &&
             policy.NamespaceURI != "http://www.w3.org/ns/ws-policy")
        {
            return false;
        }

        return string.Equals(policy.LocalName, "Policy", StringComparison.Ordinal);
    }

    /// <summary>
    /// Example: an int?[] property is an array, so the element's nullable name is resolved. It is
    /// not in the proxy assembly, so Type.GetType finds it and unwraps it to "System.Int32" with
    /// isArray and isNullable true. Names found in the proxy assembly come back unchanged, and a
    /// name resolved nowhere returns with theType null.
    /// </summary>
    private static string ParsePropertyType(
        Assembly proxyClientAssembly,
        Type propertyType,
        out Type theType,
        out bool isArray,
        out bool isNullable)
    {
        isNullable = false;
        var fullName = propertyType.FullName;

        isArray = propertyType.IsArray;
        if (isArray)
        {
            fullName = propertyType.GetElementType().FullName;
        }
        theType = proxyClientAssembly.GetType(fullName);
        if (theType == null)
        {
            theType = Type.GetType(fullName);
            if (theType != null && WorkflowServiceUtility.IsNullable(theType))
            {
                theType = Nullable.GetUnderlyingType(theType);
                fullName = theType.FullName;
                isNullable = true;
            }
        }

        return fullName;
    }

    /// <summary>
    /// Client service helper by default will set array of value types into
    /// separate value xml nodes.
    /// Also, the values that are parsed, within the value xml node,
    /// need to have the "parseTokens" property as xml attribute.
    /// </summary>
    private static void HandleParseTokensAndIsArrayAttribute(XmlNode xmlValue, TextTokenExpander tokenExpander)
    {
        // Both flags go through Convert.ToBoolean, so attribute text other than true or false in
        // any case throws FormatException. When neither flag is set, the node is left untouched.
        XmlDocument xmlDoc = xmlValue.OwnerDocument;

        bool parseTokens = false;
        XmlNode parseTokensNode = xmlValue.SelectSingleNode("@parseTokens");
        if (parseTokensNode != null)
        {
            parseTokens = Convert.ToBoolean(parseTokensNode.InnerText);
        }

        bool isArray = false;
        XmlNode isArrayNode = xmlValue.SelectSingleNode("@isArray");
        if (isArrayNode != null)
        {
            isArray = Convert.ToBoolean(isArrayNode.InnerText);
        }

        if (parseTokens || isArray)
        {
            List<string> setValues = new List<string>();
            if (isArray)
            {
                // Example: "1, 2 ,3" with isArray gives three pieces. Without parseTokens they
                // become Value elements "1", "2" and "3" after trimming. With parseTokens, each
                // untrimmed piece, such as " 2 ", goes to tokenExpander instead.
                setValues.AddRange(xmlValue.InnerText.Split(','));
            }
            else
            {
                setValues.Add(xmlValue.InnerText);
            }

            foreach (string setValue in setValues)
            {
                XmlElement newValue = xmlDoc.CreateElement("Value");
                // The replacements are appended at the end of the parent rather than at the
                // original position, and they carry no attributes.
                xmlValue.ParentNode.AppendChild(newValue);
                if (parseTokens)
                {
                    newValue.InnerText = tokenExpander(setValue);
                }
                else
                {
                    newValue.InnerText = setValue.Trim();
                }
            }

            xmlValue.ParentNode.RemoveChild(xmlValue);
        }
    }

    /// <summary>
    /// Counts the ancestors of nextType, not nextType itself, and returns true once the count
    /// passes MaxNestingDepth; the walk stops there instead of climbing the whole chain.
    /// </summary>
    private static bool NestedLevelExceeded(NestedItem nextType)
    {
        long numNestedLevels = 0;
        NestedItem curType = nextType.Parent;
        while (curType != null)
        {
            numNestedLevels++;
            if (numNestedLevels > MaxNestingDepth)
            {
                return true;
            }
            curType = curType.Parent;
        }

        return false;
    }

    /// <summary>
    /// Immutable link in the chain of types being described; the depth check reads only Parent, and
    /// the one-argument constructor is the same as passing a null parent.
    /// </summary>
    private class NestedItem
    {
        public NestedItem(string typeName)
        {
            this.TypeName = typeName;
            this.Parent = null;
        }

        public NestedItem(string typeName, NestedItem parent)
        {
            this.TypeName = typeName;
            this.Parent = parent;
        }

        public string TypeName { get; private set; }

        public NestedItem Parent { get; private set; }
    }
    #endregion
}

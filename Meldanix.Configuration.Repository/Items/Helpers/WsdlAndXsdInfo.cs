/*
 * Loads web-service description documents from a local .discmap, .wsdl or .xsd file or from a URL,
 * then answers queries and builds in-memory assemblies from them. Load resolves the source into
 * one discovery document collection held in _documentList, and the other members read that
 * collection: ServiceDescription picks the first WSDL, GetXmlSchemas flattens every schema, and
 * the operation, message-part, partner-link and data-type methods work from those two. Load must
 * run first; before it the list is empty, so the query methods throw "No service description
 * found". Partner links, the types assembly and the proxy assembly are each built once and stay
 * cached across later Load calls.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Web.Services.Discovery;
using System.Web.Services.Description;
using System.Net;
using System.Xml.Schema;
using System.CodeDom.Compiler;
using Microsoft.CSharp;
using System.CodeDom;
using System.Xml.Serialization.Advanced;
using System.Reflection;
using System.IO;
using Meldanix.Unity;
using System.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    /// <summary>
    /// Loads a web services WSDL and associated XML schema
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    public class WsdlAndXsdInfo
    {
        /// <summary>
        /// Pairs a parsed WSDL with the key it was stored under in the discovery collection, which
        /// is the discovered URL or the lowercased full file path; GetPartnerLinkTypes requests the
        /// raw document again from that key.
        /// </summary>
        public class ServiceDescriptionInfo
        {
            public String Url { get; set; }
            public ServiceDescription ServiceDescription { get; set; }
        }

        /// <summary>
        /// One plnk:partnerLinkType read from the raw WSDL; GetPartnerLinkTypes always sets Roles
        /// to a list, which may be empty.
        /// </summary>
        public class PartnerLinkTypeInfo
        {
            public String Name { get; set; }
            public List<PartnerLinkTypeRoleInfo> Roles { get; set; }
        }

        /// <summary>
        /// A role of a partner link type. Namespace is resolved from the prefix of the role's
        /// portType name, and Port holds the part after the colon.
        /// </summary>
        public class PartnerLinkTypeRoleInfo
        {
            public String Name { get; set; }
            public String Namespace { get; set; }
            public String Port { get; set; }
        }

        /// <summary>
        /// Names one non-abstract global element of a loaded schema by its qualified namespace and
        /// name, together with the schema that declares it.
        /// </summary>
        public class DataTypeInfo
        {
            public XmlSchema Schema { get; set; }
            public string Namespace { get; set; }
            public string Name { get; set; }
        }

        /// <summary>
        /// Namespace URI bound to the plnk prefix when GetPartnerLinkTypes queries the raw WSDL.
        /// </summary>
        public const string BPEL_PARTNERLINK_NS = "http://doc.oasis-open.org/wsbpel/2.0/plnktype";

        /// <summary>
        /// Stored by Load and read by CreateDiscoveryClient and by the raw WSDL request in
        /// GetPartnerLinkTypes.
        /// </summary>
        private ICredentials _credentials = null;
        private IWebProxy _proxy = null;
        /// <summary>
        /// Starts as an empty array so members that enumerate it before Load find nothing instead
        /// of hitting null; GetDocuments always returns exactly one collection.
        /// </summary>
        private DiscoveryClientDocumentCollection[] _documentList = new DiscoveryClientDocumentCollection[0];
        private Dictionary<String, XmlSchema> _url2Schema = null;
        /// <summary>
        /// Cache for GetPartnerLinkTypes; stays null until a call completes, and Load does not
        /// reset it.
        /// </summary>
        private List<PartnerLinkTypeInfo> _partnerLinks = null;
        /// <summary>
        /// Assembly caches; once set they are never cleared, so a later Load or a different
        /// namespace argument still returns the first assembly built.
        /// </summary>
        private Assembly _clientSideWebServiceAssembly = null;
        private Assembly _typesAssembly = null;

        public WsdlAndXsdInfo()
        {
        }

        /// <summary>
        /// The first service description found in the loaded documents, with its URL
        /// </summary>
        public ServiceDescriptionInfo ServiceDescription
        {
            get
            {
                // Entries are searched in collection order and the first ServiceDescription wins;
                // standalone XSD entries are skipped, so a load of an .xsd file alone gives null.
                foreach (DiscoveryClientDocumentCollection documentCollection in this._documentList)
                {
                    foreach (DictionaryEntry entry in documentCollection)
                    {
                        ServiceDescription serviceDoc = entry.Value as ServiceDescription;
                        if (serviceDoc != null)
                        {
                            return new ServiceDescriptionInfo() { Url = (string)entry.Key, ServiceDescription = serviceDoc };
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Parses the given file or URL for discovery files (*.discmap or *.disco), wsdl
        /// or xsd. Collects the schemas to the client with which to create the correct 
        /// request and response values. With the wsdl or xsd file, collect information
        /// about the endpoint, methods and partner link types
        /// </summary>
        public void Load(string fileOrUrl)
        {
            // Uses the process's default credentials and a null proxy.
            this.Load(CredentialCache.DefaultCredentials, null, fileOrUrl);
        }

        /// <summary>
        /// Parses the given file or URL for discovery files (*.discmap or *.disco), wsdl
        /// or xsd. Collects the schemas to the client with which to create the correct 
        /// request and response values. With the wsdl or xsd file, collect information
        /// about the endpoint, methods and partner link types
        /// </summary>
        public void Load(ICredentials credentials, string fileOrUrl)
        {
            this.Load(credentials, null, fileOrUrl);
        }

        /// <summary>
        /// Parses the given file or URL for discovery files (*.discmap or *.disco), wsdl
        /// or xsd. Collects the schemas to the client with which to create the correct 
        /// request and response values. With the wsdl or xsd file, collect information
        /// about the endpoint, methods and partner link types
        /// </summary>
        public void Load(IWebProxy proxy, string fileOrUrl)
        {
            this.Load(CredentialCache.DefaultCredentials, proxy, fileOrUrl);
        }

        /// <summary>
        /// Parses the given file or URL for discovery files (*.discmap or *.disco), wsdl
        /// or xsd. Collects the schemas to the client with which to create the correct 
        /// request and response values. With the wsdl or xsd file, collect information
        /// about the endpoint, methods and partner link types
        /// </summary>
        public void Load(ICredentials credentials, IWebProxy proxy, string fileOrUrl)
        {
            this._url2Schema = new Dictionary<String, XmlSchema>();

            // Runs before the fields are assigned, so input that is neither an existing file nor a
            // parseable URI throws and leaves the previous credentials, proxy and documents in
            // place.
            bool isFile = this.IsFile(fileOrUrl);

            // Credentials and proxy must be stored before GetDocuments, because
            // CreateDiscoveryClient reads these fields.
            this._credentials = credentials;
            this._proxy = proxy;
            // If GetDocuments throws, _documentList keeps the previous load's documents while the
            // credentials and proxy already hold the new values.
            this._documentList = this.GetDocuments(isFile, fileOrUrl);
        }

        /// <summary>
        /// Create a client-side version of the web service exposed by the WSDL
        /// </summary>
        public Assembly CreateClientSideWebServiceProxy(string @namespace, string protocol)
        {
            // The assembly is built on the first call only; later calls return it regardless of
            // the arguments.
            return this.GenerateClientSideProxy(@namespace, protocol);
        }

        /// <summary>
        /// Reads partner link types straight from the raw WSDL, because ServiceDescription does not
        /// expose the BPEL plnk extension elements. Only the result of the first successful call
        /// is cached.
        /// </summary>
        public IEnumerable<PartnerLinkTypeInfo> GetPartnerLinkTypes()
        {
            // A failed request or parse throws before the cache is set, so the next call tries
            // again.
            if (this._partnerLinks == null)
            {
                List<PartnerLinkTypeInfo> partnerLinks = new List<PartnerLinkTypeInfo>();
                Dictionary<string, string> prefixToNSMap = new Dictionary<string, string>();

                ServiceDescriptionInfo sdInfo = this.ServiceDescription;
                if (sdInfo == null)
                {
                    throw new Exception("No service description found");
                }

                // The key is the URL or lowercased full path recorded when the documents were
                // loaded, so the document is fetched again from that location using the stored
                // credentials and proxy.
                WebRequest request = WebRequest.Create(sdInfo.Url);
                request.Credentials = this._credentials;
                request.Proxy = this._proxy;

                using (Stream stream = request.GetResponse().GetResponseStream())
                {
                    XmlDocument doc = new XmlDocument();
                    SecureXmlDocument.SecureLoad(doc, stream);

                    XmlNamespaceManager nsmgr = new XmlNamespaceManager(doc.NameTable);
                    nsmgr.AddNamespace("wsdl", "http://schemas.xmlsoap.org/wsdl/");
                    nsmgr.AddNamespace("plnk", WsdlAndXsdInfo.BPEL_PARTNERLINK_NS);

                    // Only partnerLinkType elements directly under the root definitions element
                    // are read.
                    foreach (XmlNode node in doc.SelectNodes("/wsdl:definitions/plnk:partnerLinkType", nsmgr))
                    {
                        PartnerLinkTypeInfo info = new PartnerLinkTypeInfo();
                        info.Roles = new List<PartnerLinkTypeRoleInfo>();
                        // A partnerLinkType without a name attribute is dropped together with all
                        // its roles.
                        XmlNode valueNode = node.SelectSingleNode("@name");
                        if (valueNode != null)
                        {
                            info.Name = valueNode.Value;
                            foreach (XmlNode roleNode in node.SelectNodes("plnk:role", nsmgr))
                            {
                                PartnerLinkTypeRoleInfo roleInfo = new PartnerLinkTypeRoleInfo();
                                // A role is added only when it has a name attribute and a
                                // plnk:portType child with a name attribute; otherwise it is
                                // skipped.
                                valueNode = roleNode.SelectSingleNode("@name");
                                if (valueNode != null)
                                {
                                    roleInfo.Name = valueNode.Value;
                                    valueNode = roleNode.SelectSingleNode("plnk:portType", nsmgr);
                                    if (valueNode != null)
                                    {
                                        valueNode = valueNode.SelectSingleNode("@name");
                                        if (valueNode != null)
                                        {
                                            string qname = valueNode.Value;
                                            // The portType name is a QName. For example,
                                            // "tns:OrderPT" gives prefix "tns", Port "OrderPT",
                                            // and Namespace taken from the xmlns:tns attribute on
                                            // the root element.
                                            int colonIndex = qname.IndexOf(':');
                                            if (colonIndex != -1)
                                            {
                                                string prefix = qname.Substring(0, colonIndex);
                                                // Prefix lookups are cached for this call only. Only
                                                // xmlns declarations on the root element are
                                                // consulted, and an undeclared prefix maps to an
                                                // empty string.
                                                if (!prefixToNSMap.ContainsKey(prefix))
                                                {
                                                    XmlNode ownerNode = doc.DocumentElement.Attributes[string.Format("xmlns:{0}", prefix)];
                                                    roleInfo.Namespace = (ownerNode != null) ? ownerNode.Value : String.Empty;
                                                    prefixToNSMap.Add(prefix, roleInfo.Namespace);
                                                }
                                                roleInfo.Namespace = prefixToNSMap[prefix];
                                                roleInfo.Port = qname.Substring(colonIndex + 1);
                                            }
                                            else
                                            {
                                                // An unprefixed portType name is given an empty
                                                // namespace.
                                                roleInfo.Namespace = String.Empty;
                                                roleInfo.Name = qname;
                                            }
                                            info.Roles.Add(roleInfo);
                                        }
                                    }
                                }
                            }
                            partnerLinks.Add(info);
                        }
                    }
                }
                // Cached only after the whole document was read, so the result of the first
                // complete call is what every later call returns.
                this._partnerLinks = partnerLinks;
            }

            return this._partnerLinks;
        }

        /// <summary>
        /// Compile classes for the input, output and fault elements in each
        /// schema that is part of the discovery file contents
        /// </summary>
        public Assembly CreateAssemblyContainingTypes(string @namespace)
        {
            // The namespace argument takes effect only on the first build; later calls return the
            // cached assembly.
            if (_typesAssembly == null)
            {
                using (CodeDomProvider codeProvider = new CSharpCodeProvider())
                {
                    CodeNamespace codeNamespace = new CodeNamespace(@namespace);
                    CodeCompileUnit codeCompileUnit = new CodeCompileUnit();
                    codeCompileUnit.Namespaces.Add(codeNamespace);

                    // Collecting every schema, including those embedded in WSDL types, into one
                    // XmlSchemas set lets the importer resolve type references across documents.
                    XmlSchemas schemas = new XmlSchemas();
                    foreach (XmlSchema schema in this.GetXmlSchemas())
                    {
                        schemas.Add(schema);
                    }

                    XmlCodeExporter codeExporter = new XmlCodeExporter(codeNamespace, codeCompileUnit, codeProvider, CodeGenerationOptions.None, null);
                    XmlSchemaImporter importer = new XmlSchemaImporter(schemas, CodeGenerationOptions.None, codeProvider, new ImportContext(new CodeIdentifiers(), false));

                    // Each non-abstract global element is imported by its qualified name and
                    // exported into the shared code namespace; GetDataTypeInfo enumerates the same
                    // set of elements.
                    foreach (XmlSchema schema in schemas)
                    {
                        // Export elements that have a qualified name...
                        foreach (XmlSchemaElement element in schema.Elements.Values)
                        {
                            // Cannot export abstract elements...
                            if (!element.IsAbstract)
                            {
                                XmlTypeMapping typeMapping = importer.ImportTypeMapping(element.QualifiedName);
                                codeExporter.ExportTypeMapping(typeMapping);
                            }
                        }
                    }

                    // Generate the proxy class code...
                    using (StringWriter writer = new StringWriter(new StringBuilder(32)))
                    {
                        CodeGeneratorOptions codeGenerationOptions = new CodeGeneratorOptions();
                        codeProvider.GenerateCodeFromCompileUnit(codeCompileUnit, writer, codeGenerationOptions);
                    }

                    // Compile the generated source into an assembly (in memory)...
                    CompilerParameters compileParameters = new CompilerParameters();
                    // The assembly is compiled and loaded in memory, so the caller gets the
                    // Assembly object directly from the results.
                    compileParameters.GenerateInMemory = true;
                    CompilerResults results = codeProvider.CompileAssemblyFromDom(compileParameters, codeCompileUnit);

                    foreach (string msg in results.Output)
                    {
                        // Nothing we care about here
                    }

                    // The Errors collection also holds compiler warnings, so a warning alone makes
                    // this throw as well.
                    if (results.Errors.Count > 0)
                    {
                        StringBuilder errors = new StringBuilder(results.Errors.Count * 8);
                        errors.AppendLine("Failed to create assembly: ");
                        foreach (CompilerError error in results.Errors)
                        {
                            errors.AppendFormat(" - {0}\n", error.ToString());
                        }
                        throw new Exception(errors.ToString());
                    }

                    // Set only after a compile with no entries in Errors, so a failed build is
                    // tried again on the next call.
                    _typesAssembly = results.CompiledAssembly;
                }
            }
            return _typesAssembly;
        }

        /// <summary>
        /// Lazily yields one entry per non-abstract global element of every loaded schema, the same
        /// elements CreateAssemblyContainingTypes exports. The schemas are read when the result is
        /// enumerated, not when the method is called.
        /// </summary>
        public IEnumerable<DataTypeInfo> GetDataTypeInfo()
        {
            foreach (XmlSchema schema in this.GetXmlSchemas())
            {
                foreach (XmlSchemaElement element in schema.Elements.Values)
                {
                    if (!element.IsAbstract)
                    {
                        DataTypeInfo info = new DataTypeInfo();
                        info.Schema = schema;
                        info.Namespace = element.QualifiedName.Namespace;
                        info.Name = element.QualifiedName.Name;
                        yield return info;
                    }
                }
            }
        }

        /// <summary>
        /// Builds or reuses the types assembly under a fixed namespace, so an assembly built
        /// earlier with another namespace is reused. It then scans the assembly's types for the
        /// first whose XmlRoot, or failing that XmlAttribute, attribute matches both arguments
        /// ordinally, and returns null when none matches.
        /// </summary>
        public Type GetDataType(string @namespace,
            string name)
        {
            Assembly typesAssembly = this.CreateAssemblyContainingTypes("Meldanix.Workflow.Core.GeneratedTypes");
            foreach (Type type in typesAssembly.GetTypes())
            {
                string ns = null, n = null;

                XmlRootAttribute root = type.GetCustomAttributes(typeof(XmlRootAttribute), false).
                    Cast<XmlRootAttribute>().FirstOrDefault();
                if (root != null)
                {
                    ns = root.Namespace;
                    // An XmlRoot without ElementName means the element name is the class name; for
                    // example, [XmlRoot(Namespace = "urn:a")] on class Order matches ("urn:a",
                    // "Order").
                    n = String.IsNullOrEmpty(root.ElementName) ? type.Name : root.ElementName;
                }
                else
                {
                    // A type with neither attribute keeps ns and n null, so it matches only when
                    // both arguments are null.
                    XmlAttributeAttribute attribute = type.GetCustomAttributes(typeof(XmlAttributeAttribute), false).
                        Cast<XmlAttributeAttribute>().FirstOrDefault();
                    if (attribute != null)
                    {
                        ns = attribute.Namespace;
                        n = type.Name;
                    }
                }
                if (string.Equals(ns, @namespace, StringComparison.Ordinal) &&
                    string.Equals(n, name, StringComparison.Ordinal))
                {
                    return type;
                }
            }
            return null;
        }

        /// <summary>
        /// This is an iterator, so the missing-description exception is raised on the first
        /// enumeration, not at the call. Every port type whose name matches ordinally contributes
        /// all its operations, in order.
        /// </summary>
        public IEnumerable<Operation> GetOperationsForPortType(string portNamespace,
            string portName)
        {
            ServiceDescriptionInfo sdInfo = this.ServiceDescription;
            if (sdInfo == null)
            {
                throw new Exception("No service description found");
            }

            foreach (PortType portType in sdInfo.ServiceDescription.PortTypes)
            {
                if (string.Equals(portType.Name, portName, StringComparison.Ordinal))
                {
                    foreach (Operation operation in portType.Operations)
                    {
                        yield return operation;
                    }
                }
            }
        }

        /// <summary>
        /// Port types and their operations are searched in order and the first ordinal name match
        /// is returned; null when there is none.
        /// </summary>
        public Operation GetOperationForMethodName(string methodName)
        {
            ServiceDescriptionInfo sdInfo = this.ServiceDescription;
            if (sdInfo == null)
            {
                throw new Exception("No service description found");
            }

            foreach (PortType portType in sdInfo.ServiceDescription.PortTypes)
            {
                foreach (Operation operation in portType.Operations)
                {
                    if (string.Equals(operation.Name, methodName, StringComparison.Ordinal))
                    {
                        return operation;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Not an iterator, so a missing service description throws at the call. The input message
        /// is found by case-insensitive name only, ignoring its namespace, and the parts of the
        /// first match are returned.
        /// </summary>
        public IEnumerable<MessagePart> GetInputMesssagePartsForOperation(Operation operation)
        {
            ServiceDescriptionInfo sdInfo = this.ServiceDescription;
            if (sdInfo == null)
            {
                throw new Exception("No service description found");
            }

            // An operation without an input message gives no parts.
            if (operation.Messages.Input == null)
            {
                return Enumerable.Empty<MessagePart>();
            }

            foreach (Message msg in sdInfo.ServiceDescription.Messages)
            {
                if (string.Equals(msg.Name, operation.Messages.Input.Message.Name,
                    StringComparison.OrdinalIgnoreCase))
                {
                    return msg.Parts.Cast<MessagePart>();
                }
            }

            return Enumerable.Empty<MessagePart>();
        }

        /// <summary>
        /// Finds the output message the same way the input lookup does, using the operation's
        /// output message name.
        /// </summary>
        public IEnumerable<MessagePart> GetOutputMesssagePartsForOperation(Operation operation)
        {
            ServiceDescriptionInfo sdInfo = this.ServiceDescription;
            if (sdInfo == null)
            {
                throw new Exception("No service description found");
            }

            // An operation without an output message gives no parts.
            if (operation.Messages.Output == null)
            {
                return Enumerable.Empty<MessagePart>();
            }

            foreach (Message msg in sdInfo.ServiceDescription.Messages)
            {
                if (string.Equals(msg.Name, operation.Messages.Output.Message.Name,
                    StringComparison.OrdinalIgnoreCase))
                {
                    return msg.Parts.Cast<MessagePart>();
                }
            }

            return null;
        }

        /// <summary>
        /// An existing file path takes priority over URL parsing. A file without an extension is
        /// rejected because GetDocuments picks the file type from the extension.
        /// </summary>
        private bool IsFile(string fileOrUrl)
        {
            bool isFile;
            if (File.Exists(fileOrUrl))
            {
                if (!Path.HasExtension(fileOrUrl))
                {
                    throw new Exception(string.Format("{0} is missing a file extension", fileOrUrl));
                }
                isFile = true;
            }
            else
            {
                // Any string the Uri constructor rejects, such as a relative path to a missing
                // file, ends in the "Invalid URL or file" exception.
                Uri url = null;
                try
                {
                    url = new Uri(fileOrUrl);
                }
                catch (Exception)
                {
                    url = null;
                }

                if (url == null)
                {
                    throw new Exception(string.Format("Invalid URL or file {0}", fileOrUrl));
                }

                isFile = false;
            }
            return isFile;
        }

        /// <summary>
        /// A .discmap file is read with ReadAll. A .wsdl or .xsd file is parsed here, and the
        /// document and its locally imported schemas are registered in the client's Documents and
        /// References. A URL goes through DiscoverAny. Every path ends in ResolveAll and a check of
        /// the client's Errors, and loaded schemas are compiled in a schema set so unresolved
        /// imports surface as exceptions. The client is disposed in finally, but its Documents
        /// collection is what gets returned.
        /// </summary>
        private DiscoveryClientDocumentCollection[] GetDocuments(bool isFile, string fileOrUrl)
        {
            DiscoveryClientProtocol discoveryClient = CreateDiscoveryClient();

            try
            {
                if (isFile)
                {
                    if (string.Equals(Path.GetExtension(fileOrUrl), ".discmap", StringComparison.OrdinalIgnoreCase))
                    {
                        discoveryClient.ReadAll(fileOrUrl);
                    }
                    else
                    {
                        Dictionary<String, Object> path2Schema = new Dictionary<String, Object>();

                        // The discovery client/references keys on a URL, not a file path...
                        string url = Path.GetFullPath(fileOrUrl).ToLower();

                        using (StreamReader sr = new StreamReader(url))
                        {
                            XmlReaderSettings readerSettings = new XmlReaderSettings();
                            // DTDs are ignored and no resolver is set, so this reader fetches
                            // nothing external; imports are loaded by LoadExternalSchemas instead.
                            readerSettings.DtdProcessing = DtdProcessing.Ignore;
                            readerSettings.XmlResolver = null;
                            using (XmlReader reader = XmlReader.Create(sr, readerSettings))
                            {
                                // There are two possible file types: wsdl and xsd ...
                                if (string.Equals(Path.GetExtension(fileOrUrl), ".wsdl", StringComparison.OrdinalIgnoreCase))
                                {
                                    // The second argument asks ServiceDescription.Read to validate
                                    // the document against the WSDL schema while reading.
                                    ServiceDescription sd = System.Web.Services.Description.ServiceDescription.Read(reader, true);
                                    if (sd != null)
                                    {
                                        path2Schema.Add(url, sd);

                                        // Iterate the schemas in this service description...
                                        foreach (XmlSchema schema in sd.Types.Schemas)
                                        {
                                            // Recursively iterate the schemas imported by this service description schema...
                                            this.LoadExternalSchemas(schema, path2Schema, new Uri(url));
                                        }
                                    }
                                }
                                else if (string.Equals(Path.GetExtension(fileOrUrl), ".xsd", StringComparison.OrdinalIgnoreCase))
                                {
                                    XmlSchema xsd = XmlSchema.Read(reader, null);
                                    if (xsd != null)
                                    {
                                        // A reader built on a StreamReader carries no base URI, so
                                        // the path is stored as SourceUri to give relative
                                        // references a base.
                                        if (string.IsNullOrEmpty(xsd.SourceUri))
                                        {
                                            xsd.SourceUri = url;
                                        }

                                        path2Schema.Add(url, xsd);

                                        // Recursively iterate the schemas imported by this xml schema...
                                        this.LoadExternalSchemas(xsd, path2Schema, new Uri(url));

                                        // Ensure that all cross-file imports can be resolved
                                        XmlSchemaSet schemaSet = new XmlSchemaSet();
                                        schemaSet.Add(xsd);
                                        // Compile throws if an imported schema or a referenced
                                        // type cannot be resolved, so a broken file fails here
                                        // rather than during type generation.
                                        schemaSet.Compile();
                                    }
                                }
                                else
                                {
                                    throw new Exception(string.Format("Unable to determine file type: {0}", fileOrUrl));
                                }
                            }

                            // path2Schema holds the main document plus every local schema reached
                            // through imports, and each one becomes its own entry in the discovery
                            // collection.
                            foreach (string path in path2Schema.Keys)
                            {
                                Object doc = path2Schema[path];

                                // The discovery client/references keys on a URL, not a file path...
                                DiscoveryReference reference = null;
                                // XmlSchema entries get a SchemaReference and ServiceDescription
                                // entries a ContractReference.
                                if (doc is XmlSchema) reference = new SchemaReference();
                                else reference = new ContractReference();
                                reference.ClientProtocol = discoveryClient;
                                reference.Url = path;
                                discoveryClient.Documents[reference.Url] = doc;
                                discoveryClient.References[reference.Url] = reference;
                            }
                        }
                    }
                    // Runs for .discmap, .wsdl and .xsd files alike, after the documents are in
                    // place.
                    discoveryClient.ResolveAll();
                }
                else
                {
                    try
                    {
                        discoveryClient.DiscoverAny(fileOrUrl);
                        discoveryClient.ResolveAll();

                        // Ensure that all cross-file imports can be resolved
                        XmlSchemaSet schemaSet = new XmlSchemaSet();
                        foreach (DictionaryEntry entry in discoveryClient.Documents)
                        {
                            XmlSchema xsd = entry.Value as XmlSchema;
                            if (xsd != null)
                            {
                                schemaSet.Add(xsd);
                            }
                            else
                            {
                                ServiceDescription sd = entry.Value as ServiceDescription;
                                if (sd != null && sd.Types.Schemas != null)
                                {
                                    foreach (XmlSchema schema in sd.Types.Schemas)
                                    {
                                        // Schemas embedded in a WSDL get the WSDL's retrieval URL
                                        // as their source, so relative imports inside them resolve
                                        // against that location.
                                        if (string.IsNullOrEmpty(schema.SourceUri))
                                        {
                                            schema.SourceUri = sd.RetrievalUrl;
                                        }
                                        schemaSet.Add(schema);
                                    }
                                }
                            }
                        }
                        schemaSet.Compile();
                    }
                    catch (Exception e)
                    {
                        // Wraps any discovery, resolution or schema-compile failure, keeping the
                        // original as the inner exception.
                        throw new Exception(string.Format("Failed to discover URL: {0}\n\n{1}", fileOrUrl, e.Message), e);
                    }
                }

                // Errors recorded by the discovery client during resolution are collected into one
                // exception that lists each URL with its message.
                if (discoveryClient.Errors.Count > 0)
                {
                    StringBuilder errors = new StringBuilder(discoveryClient.Errors.Count * 16);
                    errors.AppendFormat("Failed to retrieve documents for {0}\n\n", fileOrUrl);

                    foreach (string key in discoveryClient.Errors.Keys)
                    {
                        Exception e = (Exception)discoveryClient.Errors[key];
                        errors.AppendFormat(" - {0} : {1}\n", key, e.Message);
                    }
                    throw new Exception(errors.ToString());
                }

                return new DiscoveryClientDocumentCollection[] { discoveryClient.Documents };
            }
            finally
            {
                discoveryClient.Dispose();
            }
        }

        /// <summary>
        /// The schema may reference external schemas when importing namespaces within
        /// the same domain, but we want to only retrieve the definitions that have file names
        /// in local scope. So we recurserively check the schemas imported and if they're a file,
        /// replace the remote URL with a local schema.
        /// </summary>
        private void LoadExternalSchemas(XmlSchema schema, Dictionary<string, Object> path2Schema, Uri parentUri)
        {
            // A null schema does nothing. Only xs:import entries are followed, not includes or
            // redefines.
            if (schema != null)
            {
                foreach (XmlSchemaImport import in schema.Includes.OfType<XmlSchemaImport>())
                {
                    var location = import.SchemaLocation;
                    if (!string.IsNullOrEmpty(location))
                    {
                        // Clear the schema location which may point to a remote URL served
                        // from AUF instead of resolving from the local file system
                        import.SchemaLocation = null;
                        var uri = new Uri(parentUri, location);
                        // Non-file locations are cleared above but not loaded here.
                        if (uri.IsFile)
                        {
                            // Use the parent uri to resolve the file path from a relative 
                            // uri supplied in the import clause for the schema
                            var path = uri.ToString().ToLower();
                            XmlSchema externalSchema;
                            // A schema already in path2Schema is reused, so a file imported from
                            // several places is read only once.
                            if (!path2Schema.ContainsKey(path))
                            {
                                using (StreamReader sr = new StreamReader(uri.LocalPath))
                                {
                                    XmlReaderSettings readerSettings = new XmlReaderSettings();
                                    readerSettings.DtdProcessing = DtdProcessing.Ignore;
                                    readerSettings.XmlResolver = null;
                                    using (XmlReader reader = XmlReader.Create(path, readerSettings))
                                    {
                                        externalSchema = XmlSchema.Read(reader, null); // loads the relative schemas and supplies the file path as the source
                                    }
                                }
                            }
                            else
                            {
                                externalSchema = (XmlSchema)path2Schema[path];
                            }
                            import.Schema = externalSchema;
                            // The schema is stored before recursing, and each visited import's
                            // location is cleared first, so a cycle of imports stops when it
                            // reaches a stored schema whose imports are already cleared.
                            path2Schema[path] = externalSchema;

                            this.LoadExternalSchemas(import.Schema, path2Schema, uri);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a discovery client configured to support credentials and proxies
        /// </summary>
        /// <returns>The discovery client protocol to use</returns>
        private DiscoveryClientProtocol CreateDiscoveryClient()
        {
            // Auto-redirect lets discovery follow redirected URLs; credentials and proxy come from
            // the most recent Load.
            DiscoveryClientProtocol discoveryClient =
                new DiscoveryClientProtocol()
                {
                    AllowAutoRedirect = true,
                    Credentials = this._credentials,
                    Proxy = this._proxy
                };

            return discoveryClient;
        }

        /// <summary>
        /// Wraps each loaded document collection in a WebReference and lets
        /// ServiceDescriptionImporter turn them into proxy classes in the given namespace. The
        /// result is compiled in memory and cached, so later calls return the first assembly built,
        /// whatever their arguments.
        /// </summary>
        private Assembly GenerateClientSideProxy(string @namespace, string protocol)
        {
            if (_clientSideWebServiceAssembly == null)
            {
                using (CodeDomProvider codeProvider = new CSharpCodeProvider())
                {
                    CodeNamespace codeNamespace = new CodeNamespace(@namespace);
                    CodeCompileUnit codeCompileUnit = new CodeCompileUnit();
                    codeCompileUnit.Namespaces.Add(codeNamespace);

                    WebReferenceCollection webReferences = new WebReferenceCollection();
                    foreach (var doc in this._documentList)
                    {
                        WebReference webRef = new WebReference(
                            doc, codeNamespace, protocol, null, null);
                        webReferences.Add(webRef);
                    }

                    WebReferenceOptions options = new WebReferenceOptions();
                    ServiceDescriptionImporter.GenerateWebReferences(webReferences, codeProvider, codeCompileUnit, options);

                    // Generate the proxy class code...
                    using (StringWriter writer = new StringWriter(new StringBuilder(32)))
                    {
                        CodeGeneratorOptions codeGenerationOptions = new CodeGeneratorOptions();
                        codeProvider.GenerateCodeFromCompileUnit(codeCompileUnit, writer, codeGenerationOptions);
                    }

                    // Compile the generated source into an assembly (in memory)...
                    CompilerParameters compileParameters = new CompilerParameters();
                    compileParameters.GenerateInMemory = true;
                    CompilerResults results = codeProvider.CompileAssemblyFromDom(compileParameters, codeCompileUnit);

                    foreach (string msg in results.Output)
                    {
                        // Nothing we care about here
                    }

                    // As with the types assembly, warnings also appear in Errors and make this
                    // throw.
                    if (results.Errors.Count > 0)
                    {
                        StringBuilder errors = new StringBuilder(results.Errors.Count * 8);
                        errors.AppendLine("Failed to create client side proxy: ");
                        foreach (CompilerError error in results.Errors)
                        {
                            errors.AppendFormat(" - {0}\n", error.ToString());
                        }
                        throw new Exception(errors.ToString());
                    }

                    _clientSideWebServiceAssembly = results.CompiledAssembly;
                }
            }
            return _clientSideWebServiceAssembly;
        }

        /// <summary>
        /// Lazily yields standalone schemas and the schemas embedded in each WSDL's types section,
        /// in collection order. Local schemas reached through imports during a file load are their
        /// own entries in the collection and are yielded too.
        /// </summary>
        private IEnumerable<XmlSchema> GetXmlSchemas()
        {
            foreach (DiscoveryClientDocumentCollection documentCollection in this._documentList)
            {
                IDictionaryEnumerator e = documentCollection.GetEnumerator();
                while (e.MoveNext())
                {
                    DictionaryEntry entry = (DictionaryEntry)e.Current;

                    XmlSchema schemaDoc = entry.Value as XmlSchema;
                    if (schemaDoc != null)
                    {
                        yield return schemaDoc;
                    }
                    else
                    {
                        ServiceDescription serviceDoc = entry.Value as ServiceDescription;
                        if (serviceDoc != null && serviceDoc.Types.Schemas != null)
                        {
                            foreach (XmlSchema schema in serviceDoc.Types.Schemas)
                            {
                                yield return schema;
                            }
                        }
                    }
                }
            }
        }
    }
}

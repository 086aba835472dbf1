/*
 * Keeps a set of WSDL and XSD metadata sections, loaded from serialized metadata or added file by
 * file. It answers questions about them: services and ports, the schema that defines an element,
 * formatted content, and a serialization that Load can read back. All schemas embedded in WSDL
 * types sections and all standalone XSDs are gathered into one XmlSchemaSet. EnsureCompiled
 * compiles that set lazily, and any add or remove discards it so it is rebuilt from the current
 * sections. The returned summaries wrap the live metadata objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel.Description;
using System.Web.Services.Description;
using System.Xml;
using System.Xml.Schema;
using System.IO;
using System.Text;
using ServiceDescription = System.Web.Services.Description.ServiceDescription;

namespace Meldanix.Integrations.Messaging
{
    public class WsdlDetails
    {
        #region Constructor / Static Constructor

        /// <summary>
        /// Starts with no sections, and schemas are compiled only when first needed.
        /// </summary>
        public WsdlDetails()
        {
            _metadataSet = new MetadataSet();
        }

        /// <summary>
        /// Only Load calls this. Compiling at once makes metadata whose schemas fail to compile
        /// throw during Load rather than on the first lookup.
        /// </summary>
        private WsdlDetails(MetadataSet metadata)
        {
            _metadataSet = metadata;

            EnsureCompiled();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Load the WSDL from the given serialized metadata.
        /// </summary>
        /// <param name="serializedMetadata"></param>
        /// <returns></returns>
        public static WsdlDetails Load(string serializedMetadata)
        {

            var readerSettings = new XmlReaderSettings();
            // A DOCTYPE does not stop the load, because the DTD is skipped rather than processed
            // or rejected.
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            using (var stringReader = new StringReader(serializedMetadata))
            using (var reader = XmlReader.Create(stringReader, readerSettings))
            {
                // ReadFrom expects a WS-MetadataExchange Metadata root element, which is the form
                // Serialize writes.
                return new WsdlDetails(MetadataSet.ReadFrom(reader));
            }
        }

        /// <summary>
        /// Add a metadata file to the WSDL.
        /// </summary>
        /// <param name="filename"></param>
        /// <returns>The metadata file summary.</returns>
        public MetadataFileSummary AddFile(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            // Files over 10,240,000 bytes are rejected before any reading. FileInfo.Length throws
            // FileNotFoundException when the file does not exist.
            if (fileInfo.Length > 10240000)
            {
                throw new ArgumentException("Invalid metadata file size.");
            }
            MetadataFileSummary fileSummary = new MetadataFileSummary(fileInfo);
            var readerSettings = new XmlReaderSettings();
            readerSettings.DtdProcessing = DtdProcessing.Ignore;
            using (XmlReader r = XmlReader.Create(filename, readerSettings))
            {
                // Is this a WSDL document?
                if (ServiceDescription.CanRead(r))
                {
                    // The true argument validates the document as WSDL while reading, so an
                    // invalid WSDL throws here.
                    ServiceDescription sd = ServiceDescription.Read(r, true);
                    // Record the source file on the embedded schemas
                    foreach (System.Xml.Schema.XmlSchema importSchema in sd.Types.Schemas)
                    {
                        // Each embedded schema records the full path of the file, so it can be
                        // traced back to its source.
                        importSchema.SourceUri = fileInfo.FullName;
                    }

                    fileSummary.TargetNamespace = sd.TargetNamespace;
                    fileSummary.MetadataSection = MetadataSection.CreateFromServiceDescription(sd);
                }
                else
                {
                    // Is this a vanilla XSD?
                    System.Xml.Schema.XmlSchema schema = System.Xml.Schema.XmlSchema.Read(r, null);
                    // Anything that is not WSDL is read as XSD. A non-schema document makes
                    // XmlSchema.Read throw, and with a null validation handler schema errors throw
                    // too.
                    schema.SourceUri = fileInfo.FullName;

                    fileSummary.TargetNamespace = schema.TargetNamespace;
                    fileSummary.MetadataSection = MetadataSection.CreateFromSchema(schema);
                }
            }

            // The compiled set is dropped before the section is added, so the next EnsureCompiled
            // rebuilds it with this file's schemas.
            ClearCompiledSchemas();
            // Adding the same file twice adds a second, separate section.
            _metadataSet.MetadataSections.Add(fileSummary.MetadataSection);

            return fileSummary;
        }

        public void RemoveFile(MetadataFileSummary summary)
        {
            ClearCompiledSchemas();
            // Only the MetadataFileSummary type that AddFile returns is accepted. If its section
            // is not in the set, nothing is removed, but the compiled set is still discarded.
            _metadataSet.MetadataSections.Remove(summary.MetadataSection);
        }

        /// <summary>
        /// Serialize the WSDL to a string.
        /// </summary>
        /// <returns></returns>
        public string Serialize()
        {
            // Compiling first makes Serialize throw when the schemas do not compile, even though
            // the output is written from the sections and not from the compiled set.
            EnsureCompiled();

            var writerSettings = new XmlWriterSettings()
            {
                Encoding = Encoding.UTF8,
                OmitXmlDeclaration = true
            };

            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, writerSettings))
            {
                _metadataSet.WriteTo(writer);
            }

            return sb.ToString();
        }

        public PortSummary GetPortSummary(string serviceName, string portName)
        {
            Service service = null;
            foreach (ServiceDescription sd in ServiceDescriptions)
            {
                // Service descriptions are searched in section order and the first service with
                // the given name is taken. The port is then looked up only within that service.
                service = sd.Services[serviceName];
                if (service != null)
                {
                    break;
                }
            }

            MessagingUtilities.VerifyArgumentNotNull(service, "Service", serviceName);

            Port port = service.Ports[portName];
            MessagingUtilities.VerifyArgumentNotNull(port, "Port", portName);
            // PortSummary resolves the binding and port type in its constructor, so an
            // unresolvable binding throws here.
            return new PortSummary(port);
        }

        /// <summary>
        /// Finds the schema that defines the given element.
        /// </summary>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public XmlSchema GetSchemaForElement(System.Xml.XmlQualifiedName elementName)
        {
            EnsureCompiled();

            // The first schema in AllSchemas order that declares the element globally wins.
            // Elements is filled only by compilation, which is why EnsureCompiled runs first.
            XmlSchema schema =
                AllSchemas.FirstOrDefault(delegate(XmlSchema s) { return s.Elements[elementName] != null; });

            MessagingUtilities.VerifyArgumentNotNull(schema, string.Format("Unable to find schema containing element {0}", elementName));

            return schema;
        }

        /// <summary>
        /// Finds the schema for the given element, and returns the Element.
        /// </summary>
        /// <param name="elementName"></param>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchemaElement GetElement(System.Xml.XmlQualifiedName elementName)
        {
            EnsureCompiled();

            var schemaElement = GetSchemaForElement(elementName).Elements[elementName] as System.Xml.Schema.XmlSchemaElement;
            MessagingUtilities.VerifyArgumentNotNull(schemaElement, "Element", elementName.ToString());

            return schemaElement;
        }

        /// <summary>
        /// Given the name of an element, returns the XSD schema that it is defined in
        /// with formatting applied.
        /// </summary>
        /// <param name="elementName">The XmlQualifiedName of the element</param>
        /// <returns>The XSD schema.</returns>
        public string GetSchemaContentForElement(XmlQualifiedName elementName)
        {
            // Only the one schema is written, and it is indented.
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true
            };

            var schema = GetSchemaForElement(elementName);
            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, writerSettings))
            {
                schema.Write(writer);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Given the summary of a service metadata file, returns the service metadata content
        /// with formatting applied.
        /// </summary>
        /// <param name="summary">The MetadataSummary</param>
        /// <returns>The Service Metadata content, or an empty string if the dialect is unknown.</returns>
        public string GetContentForMetadata(MetadataSummary summary)
        {
            var writerSettings = new XmlWriterSettings
            {
                OmitXmlDeclaration = true,
                Indent = true,
            };

            // A null summary, or one whose section was never set, throws here when the dialect is
            // read.
            var section = summary.MetadataSection;

            var sb = new StringBuilder();
            using (var writer = XmlWriter.Create(sb, writerSettings))
            {
                if (section.Dialect == MetadataSection.ServiceDescriptionDialect)
                {
                    ((ServiceDescription)section.Metadata).Write(writer);
                }
                else if (section.Dialect == MetadataSection.XmlSchemaDialect)
                {
                    ((XmlSchema)section.Metadata).Write(writer);
                }
            }

            return sb.ToString();
        }

        #endregion

        #region Properties

        public IEnumerable<System.Xml.Schema.XmlSchema> AllSchemas
        {
            get
            {
                // Schemas embedded in WSDL sections come first, in section order, followed by
                // standalone XSD sections. This order decides which schema GetSchemaForElement
                // picks when several declare the same element.
                foreach (ServiceDescription sd in ServiceDescriptions)
                {
                    foreach (System.Xml.Schema.XmlSchema schema in sd.Types.Schemas)
                    {
                        yield return schema;
                    }
                }

                foreach (System.Xml.Schema.XmlSchema schema in MetadataSchemas)
                {
                    yield return schema;
                }
            }
        }

        public IEnumerable<ServiceSummary> Services
        {
            get
            {
                // Each call yields new ServiceSummary objects for every service in every WSDL
                // section, so services with the same name in different sections are all listed.
                foreach (ServiceDescription sd in ServiceDescriptions)
                {
                    foreach (Service service in sd.Services)
                    {
                        yield return new ServiceSummary(service);
                    }
                }
            }
        }

        public IEnumerable<MetadataSummary> MetadataFiles
        {
            get
            {
                foreach (MetadataSection section in _metadataSet.MetadataSections)
                {
                    // TargetNamespace is taken from the section's Identifier. These are plain
                    // MetadataSummary objects, so RemoveFile cannot take them.
                    var summary = new MetadataSummary
                    {
                        MetadataSection = section,
                        TargetNamespace = section.Identifier
                    };

                    yield return summary;
                }
            }
        }

        public IEnumerable<System.Xml.XmlQualifiedName> AllSchemaElements
        {
            get
            {
                EnsureCompiled();
                // GlobalElements lists the top-level elements across all compiled schemas.
                return _compiledSchemas.GlobalElements.Names.Cast<System.Xml.XmlQualifiedName>();
            }
        }

        /// <summary>
        /// The query is run again on each enumeration, so it reflects sections added or removed
        /// since.
        /// </summary>
        private IEnumerable<ServiceDescription> ServiceDescriptions
        {
            get
            {
                return from section in _metadataSet.MetadataSections
                       where section.Dialect == MetadataSection.ServiceDescriptionDialect
                       select section.Metadata as ServiceDescription;
            }
        }

        private IEnumerable<System.Xml.Schema.XmlSchema> MetadataSchemas
        {
            get
            {
                return from section in _metadataSet.MetadataSections
                       where section.Dialect == MetadataSection.XmlSchemaDialect
                       select section.Metadata as System.Xml.Schema.XmlSchema;
            }
        }

        #endregion

        #region Helper Methods

        /// <summary>
        /// Clears the compiled schema set, if any, so that it can be recreated later.
        /// </summary>
        private void ClearCompiledSchemas()
        {
            _compiledSchemas = null;
        }

        /// <summary>
        /// Ensures that the schemas used by this WSDL have been compiled.
        /// The schemas are compiled again only after they have been cleared,
        /// but this is called from several methods.
        /// </summary>
        private void EnsureCompiled()
        {
            // A null set means nothing has been compiled since construction or since the last add
            // or remove, so every schema is gathered again and compiled anew.
            if (_compiledSchemas == null)
            {
                _compiledSchemas = new System.Xml.Schema.XmlSchemaSet();
                foreach (System.Xml.Schema.XmlSchema schema in AllSchemas)
                {
                    _compiledSchemas.Add(schema);
                }

                // Compile reports errors through ValidationEventHandler. With no handler attached,
                // a schema error throws XmlSchemaException from here.
                _compiledSchemas.Compile();
            }

            if (!_compiledSchemas.IsCompiled)
            {
                throw new Exception("Failed to compile schemas for WSDL.");
            }
        }

        #endregion

        #region Fields

        private MetadataSet _metadataSet;
        /// <summary>
        /// Null until EnsureCompiled first runs, and null again after each add or remove.
        /// </summary>
        private System.Xml.Schema.XmlSchemaSet _compiledSchemas;

        #endregion
    }
}

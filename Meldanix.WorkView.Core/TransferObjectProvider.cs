/*
 * Builds the objects of the template-driven transfer layer (templates, instance and attribute
 * mappings, transient object instances, import and export managers, object locators, import
 * contexts) and forwards mapping lookups to ITransferDataAccess. Templates, instance mappings and
 * lookup mappings are given this provider as a reference, which is how a template's
 * InstanceMappings getter later calls back into GetInstanceMappingsByTemplate. For XML input,
 * CreateTransferTemplateFromRawXml loads the text, CreateTransferTemplate(string, XmlDocument)
 * builds one mapping per InstanceMapping element, and FromXmlNode picks each attribute mapping's
 * type from its element name. The injected services are set once in the constructor and never
 * changed.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.Core;
using FenteLor;
using System.Xml.XPath;
using Meldanix.WorkView.Services;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Implementation of ITransferObjectProvider
    /// </summary>
    internal class TransferObjectProvider : ITransferObjectProvider
    {
        #region [ Constants ]
        /// <summary>
        /// Element names that FromXmlNode switches on; a C# string switch compares ordinally, so
        /// case must match exactly, e.g. "xpathattributemapping" matches none of them and yields
        /// null.
        /// </summary>
        private const string ATTRIBUTEXPATHMAPPINGELEMENTNAME = "XPathAttributeMapping";
        private const string ATTRIBUTELOOKUPMAPPINGELEMENTNAME = "LookupAttributeMapping";
        private const string ATTRIBUTECONTEXTMAPPINGELEMENTNAME = "ContextAttributeMapping";
        private const string ATTRIBUTEDATAADDRESSMAPPINGELEMENTNAME = "DataAddressAttributeMapping";
        private const string ATTRIBUTEVALUEMAPPINGELEMENTNAME = "ValueAttributeMapping";
        #endregion [ Constants ]

        /// <summary>
        /// Apart from _transferDataAccess, which serves the four Get...By... lookups, these
        /// services are only passed on to the objects built here.
        /// </summary>
        private readonly IClassProvider _classProvider;
        private readonly IFilterQueryService _filterQueryService;
        private readonly IFilterProvider _filterProvider;
        private readonly Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings _strings;
        private readonly IObjectService _objectService;
        private readonly IDataObjectHelper _dataObjectHelper;
        private readonly IEventLogService _eventLogService;
        private readonly IObjectProvider _objectProvider;
        private readonly ITransferDataAccess _transferDataAccess;
        private readonly IAttributeMappingResolverFactory _attributeMappingResolverFactory;
        public TransferObjectProvider(ITransferDataAccess transferDataAccess, IClassProvider classProvider, IFilterQueryService filterQueryService, IFilterProvider filterProvider, Meldanix.WorkView.CoreAbstractions.Meldanix.Localization.ICoreAbsStrings strings, IObjectService objectService,
            IDataObjectHelper dataObjectHelper, IEventLogService eventLogService, IObjectProvider objectProvider, IAttributeMappingResolverFactory attributeMappingResolverFactory)
        {
            _classProvider = classProvider;
            _filterQueryService = filterQueryService;
            _filterProvider = filterProvider;
            _strings = strings;
            _objectService = objectService;
            _dataObjectHelper = dataObjectHelper;
            _eventLogService = eventLogService;
            _objectProvider = objectProvider;
            _transferDataAccess = transferDataAccess;
            _attributeMappingResolverFactory = attributeMappingResolverFactory;
        }
        #region [ ITransferObjectProvider Members ]

        /// <summary>
        /// Wraps a stored object; ObjectLocator uses this form when a stored match is found by key
        /// values and no earlier instance exists for it.
        /// </summary>
        public ITransientObjectInstance CreateTransientObjectInstance(ISession session, IObject obj)
        {
            return new TransientObjectInstance(session, obj, _classProvider, this);
        }

        /// <summary>
        /// Creates an instance of a class with no stored object behind it; ObjectLocator uses it
        /// when nothing matches and createNew is set, and also for relationship values before
        /// setting their ObjectID.
        /// </summary>
        public ITransientObjectInstance CreateTransientObjectInstance(IClass wvClass)
        {
            return new TransientObjectInstance(wvClass, _classProvider, this);
        }

        /// <summary>
        /// Wraps an existing template record, while the overload below starts from a new empty
        /// rmtransfertemplate instead.
        /// </summary>
        public ITransferTemplate CreateTransferTemplate(string dataSourceName, rmtransfertemplate dObj)
        {
            return new TransferTemplate(dataSourceName, dObj, this);
        }

        public ITransferTemplate CreateTransferTemplate(string dataSourceName)
        {
            return new TransferTemplate(dataSourceName, this);
        }

        public IAttributeLookupMapping CreateAttributeLookupMapping(string dataSourceName, rmattributemapping attributeMapping, rmattributelookupmapping dObj)
        {
            return new AttributeLookupMapping(dataSourceName, attributeMapping, dObj, this);
        }

        /// <summary>
        /// Returns the concrete type so FromXmlNode can hold it in an AttributeMapping variable and
        /// call InitializeFromXmlNode; the explicit interface member below exposes the same object
        /// as IAttributeLookupMapping.
        /// </summary>
        private AttributeLookupMapping CreateAttributeLookupMapping(string dataSourceName)
        {
            return new AttributeLookupMapping(dataSourceName, this);
        }
        IAttributeLookupMapping ITransferObjectProvider.CreateAttributeLookupMapping(string dataSourceName)
        {
            return CreateAttributeLookupMapping(dataSourceName);
        }

        public IExportManager CreateExportManager(ISession session)
        {
            return new ExportManager(session, _filterQueryService, _filterProvider);
        }

        /// <summary>
        /// Each call builds a separate manager bound to the given session, with this provider
        /// passed in as one of its dependencies.
        /// </summary>
        public IImportManager CreateImportManager(ISession session)
        {
            return new ImportManager(session, _strings, _objectService, _dataObjectHelper, _eventLogService, _objectProvider, this, _attributeMappingResolverFactory);
        }

        /// <summary>
        /// The public overload returns the concrete InstanceMapping, which the XML overload needs
        /// to set XPath, ClassName and both lists; the explicit interface member returns the same
        /// object typed as IInstanceMapping.
        /// </summary>
        public InstanceMapping CreateInstanceMapping(string dataSourceName, rminstancemapping dObj)
        {
            return new InstanceMapping(dataSourceName, dObj, this);
        }
        IInstanceMapping ITransferObjectProvider.CreateInstanceMapping(string dataSourceName, rminstancemapping dObj)
        {
            return CreateInstanceMapping(dataSourceName, dObj);
        }

        /// <summary>
        /// Builds an unsaved mapping from XML. Missing XPath or Class attributes leave those fields
        /// at their defaults. Both lists are set here, so they are never loaded lazily from the
        /// data source.
        /// </summary>
        public IInstanceMapping CreateInstanceMapping(string dataSourceName, XmlNode node)
        {
            InstanceMapping mapping = CreateInstanceMapping(dataSourceName, new rminstancemapping());
            // The XPath "(@XPath)[1]" yields the attribute node, whose Value is the attribute
            // text; e.g. <InstanceMapping XPath="Orders/Order" Class="Order"> gives XPath
            // "Orders/Order" and ClassName "Order".
            XmlNode xpath = node.SelectSingleNode("(@XPath)[1]");
            if (xpath != null)
            {
                mapping.XPath = xpath.Value;
            }

            XmlNode cls = node.SelectSingleNode("(@Class)[1]");
            if (cls != null)
            {
                mapping.ClassName = cls.Value;
            }

            CoreObjectList<IAttributeMapping> attributeMappings = new CoreObjectList<IAttributeMapping>();
            // Selects every element child of AttributeMappings in document order, so the mapping
            // list keeps the XML order; text and comment nodes are not elements and are skipped,
            // and with no AttributeMappings element the list stays empty.
            foreach (XmlNode attrMappingNode in node.SelectNodes("(AttributeMappings/child::*)"))
            {
                // Unrecognized element names return null, and that null is still added to the
                // list.
                attributeMappings.Add(FromXmlNode(dataSourceName, attrMappingNode));
            }

            mapping.AttributeMappings = attributeMappings;
            // The empty list keeps the Mappings getter from querying by the unsaved ID.
            mapping.Mappings = new CoreObjectList<IInstanceMapping>();

            return mapping;
        }

        /// <summary>
        /// Each locator gets its own cache of unique non-key mappings, so that cache lasts only as
        /// long as the locator returned here.
        /// </summary>
        public IObjectLocator CreateObjectLocator(ISession session)
        {
            return new ObjectLocator(session, this, _filterQueryService, _classProvider, _attributeMappingResolverFactory);
        }

        public IImportContext CreateImportContext(ISession session, IApplication application, Stack<IDataAddressable> tranferContext, ITransientObjectInstanceList transientObjectInstances, XPathNavigator xPathNavigator, IObjectLocator objectLocator, IInstanceMapping instanceMapping, IImportResult importResult, TransferLog transferLog)
        {
            return new ImportContext(application, tranferContext, transientObjectInstances, xPathNavigator, objectLocator, instanceMapping, importResult, transferLog);
        }

        public ITransferTemplate CreateTransferTemplate(string dataSourceName, XmlDocument document)
        {
            CoreObjectList<IInstanceMapping> mappings = new CoreObjectList<IInstanceMapping>();
            // Only top-level InstanceMapping elements under TransferTemplate/InstanceMappings are
            // read.
            var nodes = document.SelectNodes("(TransferTemplate/InstanceMappings/InstanceMapping)");

            // Each InstanceMapping element becomes one unsaved mapping, in document order; a
            // document without any yields a template with an empty list.
            foreach (XmlNode node in nodes)
            {
                mappings.Add(CreateInstanceMapping(dataSourceName, node));
            }

            // The template is unsaved and its ID is not initialized; its InstanceMappings are set
            // from the XML.
            ITransferTemplate template = CreateTransferTemplate(dataSourceName, mappings);

            // An absent RootElementName attribute leaves the value the new record was created
            // with.
            XmlNode rootElementName = document.SelectSingleNode("(TransferTemplate/@RootElementName)[1]");
            if (rootElementName != null)
            {
                template.RootElementName = rootElementName.Value;
            }
            return template;
        }

        /// <summary>
        /// The object initializer runs after the constructor, so InstanceMappings is already
        /// non-null, even for an empty list, and the template's lazy getter never queries the data
        /// source.
        /// </summary>
        private ITransferTemplate CreateTransferTemplate(string dataSourceName, CoreObjectList<IInstanceMapping> instanceMappings)
        {
            return new TransferTemplate(dataSourceName, this) { InstanceMappings = instanceMappings };
        }

        public ITransferTemplate CreateTransferTemplateFromRawXml(string dataSourceName, string xml)
        {
            XmlDocument document = new XmlDocument();
            // Turns off external resource resolution before loading the raw XML.
            document.XmlResolver = null;
            Meldanix.SecureXmlDocument.SecureLoadXml(document, xml);

            // From here the flow is the same as passing an already loaded XmlDocument.
            return CreateTransferTemplate(dataSourceName, document);
        }

        /// <summary>
        /// Selects the mapping type by element name; an unknown name returns null and the node's
        /// content is not read.
        /// </summary>
        public IAttributeMapping FromXmlNode(string dataSourceName, XmlNode node)
        {
            AttributeMapping attribute = null;
            switch (node.Name)
            {
                case ATTRIBUTEXPATHMAPPINGELEMENTNAME:
                    // Each non-lookup type starts from two fresh records, the shared
                    // rmattributemapping and its type-specific record, which stay empty until
                    // InitializeFromXmlNode reads the node.
                    attribute = CreateXPathMapping(dataSourceName, new rmattributemapping(), new rmattributexpathmapping());
                    break;
                case ATTRIBUTELOOKUPMAPPINGELEMENTNAME:
                    // The lookup mapping is created without backing records; InitializeFromXmlNode
                    // fills it.
                    attribute = CreateAttributeLookupMapping(dataSourceName);
                    break;
                case ATTRIBUTECONTEXTMAPPINGELEMENTNAME:
                    attribute = CreateContextMapping(dataSourceName, new rmattributemapping(), new rmattributecontextmapping());
                    break;
                case ATTRIBUTEDATAADDRESSMAPPINGELEMENTNAME:
                    attribute = CreateDataAddressMapping(dataSourceName, new rmattributemapping(), new rmattributedataaddressmapping());
                    break;
                case ATTRIBUTEVALUEMAPPINGELEMENTNAME:
                    attribute = CreateAttributeValueMapping(dataSourceName, new rmattributemapping(), new rmattributevaluemapping());
                    break;
            }

            if (attribute != null)
            {
                // Both the shared and the type-specific fields come from this call; before it the
                // mapping holds only the empty records created above.
                attribute.InitializeFromXmlNode(dataSourceName, node);
            }

            return attribute;
        }

        /// <summary>
        /// These four lookups pass straight through to ITransferDataAccess, keyed by data source
        /// and a parent ID; TransferTemplate's InstanceMappings getter reaches
        /// GetInstanceMappingsByTemplate this way.
        /// </summary>
        public ICoreObjectList<IAttributeMapping> GetAttributeMappingsByInstanceMapping(string dataSourceName, long instanceMappingID)
        {
            return _transferDataAccess.GetAttributeMappingsByInstanceMapping(dataSourceName, instanceMappingID);
        }

        public ICoreObjectList<IAttributeMapping> GetAttributesMappingsByParent(string dataSourceName, long parentAttributeMappingID)
        {
            return _transferDataAccess.GetAttributesMappingsByParent(dataSourceName, parentAttributeMappingID);
        }

        public ICoreObjectList<IInstanceMapping> GetInstanceMappingsByParent(string dataSourceName, long parentInstanceMappingID)
        {
            return _transferDataAccess.GetInstanceMappingsByParent(dataSourceName, parentInstanceMappingID);
        }

        public ICoreObjectList<IInstanceMapping> GetInstanceMappingsByTemplate(string dataSourceName, long templateID)
        {
            return _transferDataAccess.GetInstanceMappingsByTemplate(dataSourceName, templateID);
        }

        /// <summary>
        /// A new result object and a new instance list are made on every call, so nothing is shared
        /// between imports through this provider.
        /// </summary>
        public IImportResult CreateImportResult()
        {
            return new ImportResult();
        }

        public ITransientObjectInstanceList CreateObjectInstanceList()
        {
            return new TransientObjectInstanceList();
        }

        /// <summary>
        /// Unlike the lookup mapping, the instance mapping and the template, the four plain mapping
        /// types (value, XPath, context, data address) are built without a reference to this
        /// provider.
        /// </summary>
        IAttributeValueMapping ITransferObjectProvider.CreateAttributeValueMapping(string dataSourceName, rmattributemapping mapping, rmattributevaluemapping dObj)
        {
            return new AttributeValueMapping(dataSourceName, mapping, dObj);
        }

        public AttributeValueMapping CreateAttributeValueMapping(string dataSourceName, rmattributemapping mapping, rmattributevaluemapping dObj)
        {
            return new AttributeValueMapping(dataSourceName, mapping, dObj);
        }

        IAttributeXPathMapping ITransferObjectProvider.CreateXPathMapping(string dataSourceName, rmattributemapping mapping, rmattributexpathmapping dObj)
        {
            return CreateXPathMapping(dataSourceName, mapping, dObj);
        }

        public AttributeXPathMapping CreateXPathMapping(string dataSourceName, rmattributemapping mapping, rmattributexpathmapping dObj)
        {
            return new AttributeXPathMapping(dataSourceName, mapping, dObj);
        }

        IAttributeContextMapping ITransferObjectProvider.CreateContextMapping(string dataSourceName, rmattributemapping mapping, rmattributecontextmapping dObj)
        {
            return CreateContextMapping(dataSourceName, mapping, dObj);
        }

        public AttributeContextMapping CreateContextMapping(string dataSourceName, rmattributemapping mapping, rmattributecontextmapping dObj)
        {
            return new AttributeContextMapping(dataSourceName, mapping, dObj);
        }

        IAttributeDataAddressMapping ITransferObjectProvider.CreateDataAddressMapping(string dataSourceName, rmattributemapping mapping, rmattributedataaddressmapping dObj)
        {
            return CreateDataAddressMapping(dataSourceName, mapping, dObj);
        }
        /// <summary>
        /// This concrete overload is private, so outside callers reach the data-address mapping
        /// only through the interface member above.
        /// </summary>
        private AttributeDataAddressMapping CreateDataAddressMapping(string dataSourceName, rmattributemapping mapping, rmattributedataaddressmapping dObj)
        {
            return new AttributeDataAddressMapping(dataSourceName, mapping, dObj);
        }

        #endregion // ITransferObjectProvider Members
    }
}

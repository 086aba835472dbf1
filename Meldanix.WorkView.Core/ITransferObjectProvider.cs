using Schema = FenteLor;
using System.Xml;
using System.Xml.XPath;

namespace Meldanix.WorkView.Core
{
    /// <summary>
    /// Defines the interface to retrieve various objects related to transfer.
    /// </summary>
    public interface ITransferObjectProvider
    {
        /// <summary>
        /// This is used to created an object that needs to be created during transfer operations
        /// </summary>
        /// <param name="session">Your current session</param>
        /// <param name="obj">An object that is the base of the ITransientObject that is being configured (for example, creating an ITransientObjectInstance using IObject)</param>
        /// <returns></returns>
        ITransientObjectInstance CreateTransientObjectInstance(ISession session, IObject obj);

        /// <summary>
        /// This is used to created an object that needs to be created during transfer operations
        /// </summary>
        /// <param name="wvClass">WorkView Class</param>
        /// <returns></returns>
        ITransientObjectInstance CreateTransientObjectInstance(IClass wvClass);

        /// <summary>
        /// Creates a transfer template from a raw database transfer template.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the template from</param>
        /// <param name="dObj">Transfer Template database object</param>
        /// <returns>A Transfer Template created from the database object</returns>
        ITransferTemplate CreateTransferTemplate(string dataSourceName, Schema.rmtransfertemplate dObj);

        /// <summary>
        /// Creates an empty transfer template.
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to ceate the template in</param>
        /// <returns>A Transfer Template created from the dataSourceName</returns>
        ITransferTemplate CreateTransferTemplate(string dataSourceName);

        /// <summary>
        /// Creates a transfer template from an XML node.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the template from</param>
        /// <param name="document">An XML node that has been retrieved from the TransferTemplateData object that represents the template to retrieve</param>
        /// <returns>A Transfer Template created from the database object</returns>
        ITransferTemplate CreateTransferTemplate(string dataSourceName, XmlDocument document);

        /// <summary>
        /// Creates a transfer template from a raw XML string.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the template from</param>
        /// <param name="xml">Raw XML string representing the template</param>
        /// <returns>ITransferTemplate created from the raw XML string</returns>
        ITransferTemplate CreateTransferTemplateFromRawXml(string dataSourceName, string xml);

        /// <summary>
        ///  Creates an attribute lookup mapping object from a database level XML node.  Optionally the attribute lookup
        ///  mapping object can be created fresh and not an object already existing in the data source.
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <param name="attributeMapping">An attribute mapping that contains the data</param>
        /// <param name="dObj">An attribute lookup mapping that contains the DB data</param>
        /// <returns>Attribute Lookup Mapping that matches the database</returns>
        IAttributeLookupMapping CreateAttributeLookupMapping(string dataSourceName, Schema.rmattributemapping attributeMapping, Schema.rmattributelookupmapping dObj);

        /// <summary>
        /// OR Optionally the attribute lookup mapping object can be created fresh and not an
        ///  object already existing in the data source.
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <returns></returns>
        IAttributeLookupMapping CreateAttributeLookupMapping(string dataSourceName);

        /// <summary>
        ///  Creates an instance mapping object from a database level XML node.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <param name="dObj">An attribute lookup mapping that contains the DB data</param>
        /// <returns>Instance Mapping that matches the database</returns>
        IInstanceMapping CreateInstanceMapping(string dataSourceName, Schema.rminstancemapping dObj);

        /// <summary>
        /// Creates an instance mapping object from an XmlNode that has been retrieved by a call to an ITransferTemplateData object.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <param name="node">An XML node that has been retrieved from the TransferTemplateData object</param>
        /// <returns>Instance Mapping</returns>
        IInstanceMapping CreateInstanceMapping(string dataSourceName, XmlNode node);

        /// <summary>
        /// Creates an attribute mapping object from an XmlNode that has been retrieved by a call to an ITransferTemplateData object.  
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <param name="node">An XML node that has been retrieved from the TransferTemplateData object</param>
        /// <returns>An Attribute Mpped based upon a database XML node.</returns>
        IAttributeMapping FromXmlNode(string dataSourceName, XmlNode node);

        /// <summary>
        /// Creates an export manager instance for the datasource
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        IExportManager CreateExportManager(ISession session);

        /// <summary>
        /// Creates an import manager instance for the datasource
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        IImportManager CreateImportManager(ISession session);

        /// <summary>
        /// Creates an object locator instance for the datasource
        /// </summary>
        /// <param name="session"></param>
        /// <returns></returns>
        IObjectLocator CreateObjectLocator(ISession session);

        /// <summary>
        /// Creates an object locator instance for the datasource
        /// </summary>
        /// <param name="session"></param>
        /// <param name="application"></param>
        /// <param name="tranferContext"></param>
        /// <param name="transientObjectInstances"></param>
        /// <param name="xPathNavigator"></param>
        /// <param name="objectLocator"></param>
        /// <param name="instanceMapping"></param>
        /// <param name="importResult"></param>
        /// <param name="transferLog"></param>
        /// <returns></returns>
        IImportContext CreateImportContext(ISession session, IApplication application, System.Collections.Generic.Stack<IDataAddressable> tranferContext, ITransientObjectInstanceList transientObjectInstances, XPathNavigator xPathNavigator, IObjectLocator objectLocator, IInstanceMapping instanceMapping,
            IImportResult importResult, TransferLog transferLog);

        /// <summary>
        /// Gets a list of attribute mappings by instance mapping ID
        ///</summary>
        ///<param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        ///<param name="instanceMappingID">Instance Mapping object database identifier</param>
        ///<returns>List of attribute mappings that are used for an instance mapping</returns>
        Meldanix.ICoreObjectList<IAttributeMapping> GetAttributeMappingsByInstanceMapping(string dataSourceName, long instanceMappingID);

        /// <summary>
        /// Gets a list of attribute mappings by a particular attribute mapping (if the attribute mapping is a type of 
        /// contextual or xpath mapping this will return a non zero list
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        /// <param name="parentAttributeMappingID">The parent attribute mapping that contains additional mappings</param>
        /// <returns>A list of additional attribute mappings based upon a parent mapping</returns>
        Meldanix.ICoreObjectList<IAttributeMapping> GetAttributesMappingsByParent(string dataSourceName, long parentAttributeMappingID);

        /// <summary>
        /// returns a list of instance mappings based upon a parent instance mapping
        ///</summary>
        ///<param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        ///<param name="parentInstanceMappingID">Parent instance mapping ID</param>
        ///<returns>Child instance mappings</returns>
        Meldanix.ICoreObjectList<IInstanceMapping> GetInstanceMappingsByParent(string dataSourceName, long parentInstanceMappingID);

        /// <summary>
        /// Returns a list of instance mappings based upon a transfer template.
        ///</summary>
        ///<param name="dataSourceName">Name of the WorkView DataSource to create the mapping from</param>
        ///<param name="templateID">Transfer template identifier</param>
        ///<returns>all instance mappings contained in a transfer template</returns>
        Meldanix.ICoreObjectList<IInstanceMapping> GetInstanceMappingsByTemplate(string dataSourceName, long templateID);

        /// <summary>
        /// Created to be used by call outs from the server - the federation service will return one of these, for example
        /// </summary>
        /// <returns></returns>
        IImportResult CreateImportResult();

        /// <summary>
        /// Creates an ITransientObjectInstanceList
        /// </summary>
        /// <returns></returns>
        ITransientObjectInstanceList CreateObjectInstanceList();

        /// <summary>
        /// Creates an attribute value mapping from a database attribute value map
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to retreive the XML node from</param>
        /// <param name="mapping">Attribute mapping definition</param>
        /// <param name="dObj">Value Map database DataObject</param>
        /// <returns></returns>
        IAttributeValueMapping CreateAttributeValueMapping(string dataSourceName, Schema.rmattributemapping mapping, Schema.rmattributevaluemapping dObj);

        /// <summary>
        /// Creates an XPath mapping from a database XPath map
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to retreive the XML node from</param>
        /// <param name="mapping">Attribute mapping definition</param>
        /// <param name="dObj">Database object</param>
        /// <returns></returns>
        IAttributeXPathMapping CreateXPathMapping(string dataSourceName, Schema.rmattributemapping mapping, Schema.rmattributexpathmapping dObj);

        /// <summary>
        /// Creates a context mapping from a database map
        /// </summary>
        /// <param name="dataSourceName">Name of the serverconfig to create the mapping from (XML to create it from)</param>
        /// <param name="mapping">Attribute mapping definition</param>
        /// <param name="dObj">Database object</param>
        /// <returns></returns>
        IAttributeContextMapping CreateContextMapping(string dataSourceName, Schema.rmattributemapping mapping, Schema.rmattributecontextmapping dObj);

        /// <summary>
        /// Creates a data address mapping from a database data address map
        /// </summary>
        /// <param name="dataSourceName">Name of the WorkView DataSource to retreive the XML node from</param>
        /// <param name="mapping">Attribute mapping definition</param>
        /// <param name="dObj">Database object</param>
        /// <returns></returns>
        IAttributeDataAddressMapping CreateDataAddressMapping(string dataSourceName, Schema.rmattributemapping mapping, Schema.rmattributedataaddressmapping dObj);
    }
}

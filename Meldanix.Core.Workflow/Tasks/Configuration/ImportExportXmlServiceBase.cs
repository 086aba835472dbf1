/*
 * XML-side import/export service for task types; its virtual members by default report no
 * dependencies and return the XML unchanged. The protected helpers serve subclasses. Select
 * queries a data source for objects of a given type by one column value. The Update helpers
 * rewrite numeric IDs held in XML nodes or attributes to the IDs assigned on import, looked up in
 * the ImportId mappings by item type.
 */
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Studio.Services;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Data;
using Meldanix.Data.DynamicQuery;
using Meldanix.Data.StaticQuery;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration
{
    class ImportExportXmlServiceBase : ITaskTypeImportExportXmlService, IService
    {
        private readonly ConfigurationModule _module;

        public ImportExportXmlServiceBase(ConfigurationModule module)
        {
            this._module = module;
        }

        public ConfigurationModule Module { get { return _module; } }

        public virtual IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataAddress, long xmlItemID)
        {
            yield break;
        }

        public virtual string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataAddress, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            return xml;
        }

        /// <summary>
        /// Builds a query selecting T rows where column equals a parameter, binds value as that
        /// single parameter, and maps each row to a T; the mapping happens lazily as the caller
        /// enumerates.
        /// </summary>
        protected IEnumerable<T> Select<T>(DatabaseColumn column, string value, string dataSource)
            where T : DataObject, new()
        {
            DatabaseContext context = new DatabaseContext(dataSource);
            Meldanix.Data.DynamicQuery.DynamicQuery query = new Meldanix.Data.DynamicQuery.DynamicQuery();
            query.Add(Meldanix.Data.DynamicQuery.Select.From<T>(null).End);
            query.Add(((IEndWhere)Meldanix.Data.DynamicQuery.Where.Column(column).Equals.Value).End);
            IQuery compiledQuery = query.Compile();
            return context.Execute(compiledQuery, new object[] { value })
                .Select(row => row.GetDataObject<T>(null));
        }

        /// <summary>
        /// The node text must be a whole number, or long.Parse throws; when the keyword type ID has
        /// no mapping, the node keeps its old value.
        /// </summary>
        protected void UpdatedKeywordXmlNode(XmlNode node, IDictionary<ImportId, long> mappings)
        {
            ImportId keywordTypeId = new ImportId(RepositoryItemType.KeywordType, long.Parse(node.InnerText));
            long newId;
            if (mappings.TryGetValue(keywordTypeId, out newId))
            {
                node.InnerText = newId.ToString();
            }
        }

        protected void UpdatedInheritedKeywordAttribute(XmlNode node, IDictionary<ImportId, long> mappings)
        {
            // Both the inheritedKW and propertyID attributes must be present and numeric. Each one
            // is remapped on its own, and propertyID is looked up as a KeywordType entry as well.
            ImportId inheritedKeywordId = new ImportId(RepositoryItemType.KeywordType, long.Parse(node.Attributes["inheritedKW"].Value));
            long newInheritedKeywordId;
            if (mappings.TryGetValue(inheritedKeywordId, out newInheritedKeywordId))
            {
                node.Attributes["inheritedKW"].Value = newInheritedKeywordId.ToString();
            }
            ImportId propertyId = new ImportId(RepositoryItemType.KeywordType, long.Parse(node.Attributes["propertyID"].Value));
            long newPropertyId;
            if (mappings.TryGetValue(propertyId, out newPropertyId))
            {
                node.Attributes["propertyID"].Value = newPropertyId.ToString();
            }
        }

        /// <summary>
        /// Same pattern as the keyword node, using the DocumentType mappings.
        /// </summary>
        protected void UpdateDocumentTypeXmlNode(XmlNode node, IDictionary<ImportId, long> mappings)
        {
            ImportId documentTypeId = new ImportId(RepositoryItemType.DocumentType, long.Parse(node.InnerText));
            long newId;
            if (mappings.TryGetValue(documentTypeId, out newId))
            {
                node.InnerText = newId.ToString();
            }
        }

        /// <summary>
        /// Same pattern again for FileFormat mappings; for example, text 7 mapped to 42 becomes 42.
        /// </summary>
        protected void UpdateFileFormatXmlNode(XmlNode node, IDictionary<ImportId, long> mappings)
        {
            ImportId fileFormatId = new ImportId(RepositoryItemType.FileFormat, long.Parse(node.InnerText));
            long newId;
            if (mappings.TryGetValue(fileFormatId, out newId))
            {
                node.InnerText = newId.ToString();
            }
        }
    }
}

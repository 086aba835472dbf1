using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.CallWebServiceUsingSOAPToolkit
{
    /// <summary>
    /// Import/export XML service for task type
    /// </summary>
    internal class ImportExportXmlService : ImportExportXmlServiceBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportExportXmlService"/> class.
        /// </summary>
        /// <param name="module">The configuration module.</param>
        public ImportExportXmlService(ConfigurationModule module)
            : base(module)
        {
        }

        /// <summary>
        /// Gets the dependencies from the exported Xml configuration,
        ///  in order to determine which import items will be imported.
        /// </summary>
        /// <param name="xml">The xml.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="xmlItemID">The Item ID system id for the export item</param>
        /// <returns>The identifiers of the referenced items.</returns>
        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // A HashSet, so a keyword type referenced by several mappings is reported once.
            var ids = new HashSet<ItemID>();
            // Blank XML returns an empty set without trying to parse it.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                var config = new XmlDocument { XmlResolver = null };
                config.SecureLoadXml(xml);

                var nodes = config.SelectNodes("//Mapping/Keyword");
                foreach (XmlNode node in nodes)
                {
                    ids.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(
                        RepositoryItemType.KeywordType, node.InnerText));
                }
            }

            return ids;
        }

        /// <summary>
        /// Updates the dependencies in the Xml configuration based on current values in
        ///  the imports.
        /// </summary>
        /// <param name="mappings">The mappings of the source system ID's to the target system ID's</param>
        /// <param name="xml">The exported Xml configuration</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="importRows">The import rows.</param>
        /// <param name="xmlItem">The import row of the export item.</param>
        /// <returns>The updated Xml configuration</returns>
        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            // Blank XML is returned unchanged, because there is nothing to remap.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return xml;
            }

            var config = new XmlDocument();
            config.XmlResolver = null;
            config.SecureLoadXml(xml);

            // Every keyword reference is rewritten in place through the mappings, and the
            // serialized document is returned. Property mappings are names, not ids, so they are
            // left alone.
            var nodes = config.SelectNodes("//Mapping/Keyword");
            foreach (XmlNode node in nodes)
            {
                UpdatedKeywordXmlNode(node, mappings);
            }

            return config.OuterXml;
        }
    }
}

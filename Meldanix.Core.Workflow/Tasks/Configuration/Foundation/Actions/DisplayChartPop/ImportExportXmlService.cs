/*
 * Handles the chart-pop configuration during import and export. It lists the keyword IDs
 * referenced by parameters with datatype '0'. After import it passes those same Value nodes, with
 * the ID mappings, to the base helper UpdatedKeywordXmlNode. Both methods use the same absolute
 * XPath, so the nodes reported as dependencies are exactly the ones handed to the helper.
 */
using System.Collections.Generic;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Configuration.Repository;
using System.Xml;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using System;
using Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayChartPop
{
    class ImportExportXmlService : ImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) :
                base(module)
        {
        }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, String dataSource, long xmlItemID)
        {
            // A set collapses repeated equal keyword references into one dependency, and blank XML
            // gives an empty set.
            HashSet<ItemID> dependencies = new HashSet<ItemID>();
            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(doc, xml);

                var list = doc.SelectNodes("/Config/Settings/Parameters/Parameter[@datatype='0']/Value");
                foreach (XmlNode node in list)
                {
                    dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.Keyword, node.InnerText));
                }
            }

            return dependencies;
        }

        public override string UpdateXmlDependencies(
            IDictionary<ImportId, long> mappings,
            string xml,
            string dataSource,
            IEnumerable<ImportRow> importRows,
            ImportRow xmlItem)
        {
            // Blank XML is returned unchanged, so no parse is attempted on empty input.
            if (string.IsNullOrWhiteSpace(xml))
                return xml;

            var xDoc = new XmlDocument() { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(xDoc, xml);

            var nodeList = xDoc.SelectNodes("/Config/Settings/Parameters/Parameter[@datatype='0']/Value");
            foreach (XmlNode node in nodeList)
            {
                // Whatever the helper changes in a node is kept, because the whole document is
                // serialized afterwards.
                UpdatedKeywordXmlNode(node, mappings);
            }
            return xDoc.OuterXml;
        }
    }
}

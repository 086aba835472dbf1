/*
 * Handles DisplayURL configuration XML during import and export. It lists the keyword types
 * referenced by Mapping/Keyword elements and, on update, hands each such element and the import
 * mappings to the base class's UpdatedKeywordXmlNode.
 */
using Meldanix.Common.Core.Configuration;
using System.Collections.Generic;
using System.Xml;
using Meldanix.Configuration.Repository;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.ChangeControl.Engine;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Foundation.Actions.DisplayURL
{
    internal class ImportExportXmlService : ImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module)
          : base(module)
        {
        }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // Keywords must be in the format // Mapping/Keyword
            HashSet<ItemID> dependencies = new HashSet<ItemID>();

            // Blank or whitespace-only XML yields an empty set. The HashSet means that two
            // parameters mapped to the same keyword type give one dependency.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument doc = new XmlDocument() { XmlResolver = null };
                doc.SecureLoadXml(xml);
                XmlNodeList keywordTypeNodes = doc.SelectNodes("//Mapping/Keyword");
                foreach (XmlNode keywordTypeNode in keywordTypeNodes)
                {
                    dependencies.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, keywordTypeNode.InnerText));
                }
            }

            return dependencies;
        }

        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            // Blank XML is returned as given rather than parsed.
            if (string.IsNullOrWhiteSpace(xml))
                return xml;

            XmlDocument doc = new XmlDocument() { XmlResolver = null };
            doc.SecureLoadXml(xml);
            XmlNodeList keywordTypeNodes = doc.SelectNodes("//Mapping/Keyword");
            foreach (XmlNode keywordTypeNode in keywordTypeNodes)
            {
                this.UpdatedKeywordXmlNode(keywordTypeNode, mappings);
            }

            // The result is the reserialized document, so its formatting can differ from the input
            // even when no keyword node changes.
            return doc.OuterXml;
        }
    }
}

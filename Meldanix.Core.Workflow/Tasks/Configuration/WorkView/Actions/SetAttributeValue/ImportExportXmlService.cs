/*
 * Extracts and rewrites attribute references inside this action's XML during import and export.
 * Both methods select every Attribute element anywhere in the document and work on its dataaddress
 * attribute, which holds a dotted string notation.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Workflow.Tasks.Services;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetAttributeValue
{
    internal class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// The HashSet removes duplicate IDs across elements, and blank XML yields an empty set.
        /// </summary>
        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            var retVal = new HashSet<ItemID>();
            if (!string.IsNullOrWhiteSpace(xml))
            {
                var doc = new XmlDocument() { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(doc, xml);

                var xmlNodes = doc.SelectNodes("//Attribute");
                foreach (XmlElement node in xmlNodes)
                {
                    // Each Attribute element must carry a dataaddress attribute; the named indexer
                    // returns null when it is absent, and reading InnerText then throws.
                    retVal.AddRange(GetWVAttributesFromDottedStringNotation(node.Attributes["dataaddress"].InnerText));
                }
            }

            return retVal;
        }

        /// <summary>
        /// Blank XML is returned unchanged. Otherwise each dataaddress is rewritten in place using
        /// the import ID mappings, and the whole document is serialized again.
        /// </summary>
        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            if (string.IsNullOrWhiteSpace(xml))
            {
                return xml;
            }

            var doc = new XmlDocument();
            doc.XmlResolver = null;
            SecureXmlDocument.SecureLoadXml(doc, xml);

            var xmlNodes = doc.SelectNodes("//Attribute");
            foreach (XmlNode node in xmlNodes)
            {
                var mappedStr = UpdateWVAttributeDottedNotationString(mappings, node.Attributes["dataaddress"].InnerText);
                node.Attributes["dataaddress"].InnerText = mappedStr;
            }

            return doc.OuterXml;
        }
    }
}

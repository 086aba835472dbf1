/*
 * Reads and rewrites the keyword type references in the task's configuration XML during import and
 * export. GetDependenciesFromXml collects, for each KeywordPropertyMapping under
 * Config/Settings/PropertyMappings, the keyword types named by its inheritedKW and propertyID
 * attributes. UpdateXmlDependencies passes each of those nodes, with the import ID mappings, to
 * UpdatedInheritedKeywordAttribute and serializes the result. Both methods swallow every
 * exception.
 */
using System.Collections.Generic;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository;
using Meldanix.Workflow.Tasks;
using Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromAttachments;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Core.Workflow.Tasks.Configuration.Email.Actions.CreateDocumentsFromEmailAttachment
{
    internal class ImportExportXmlService : ImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) : base(module)
        { }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // A set, so a keyword type that appears in several mappings, or in both attributes, is
            // reported once under ItemID equality.
            HashSet<ItemID> items = new HashSet<ItemID>();
            try
            {
                // With a null resolver, external DTDs and entities are not fetched while the text
                // is parsed.
                XmlDocument doc = new XmlDocument { XmlResolver = null };
                doc.SecureLoadXml(xml);

                foreach (XmlNode node in doc.SelectNodes("//Config/Settings/PropertyMappings/KeywordPropertyMapping"))
                {
                    // A node without either attribute throws here. The empty catch below then ends
                    // the loop, and the items gathered so far are returned.
                    items.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, node.Attributes["inheritedKW"].Value));
                    items.Add(Meldanix.Configuration.Repository.Utility.GetPropertyAsItemID(RepositoryItemType.KeywordType, node.Attributes["propertyID"].Value));
                }

                return items;
            }
            catch { }

            return items;
        }

        public override string UpdateXmlDependencies(IDictionary<ImportId, long> mappings, string xml, string dataSource, IEnumerable<Meldanix.Common.Core.ChangeControl.Engine.ImportRow> importRows, Meldanix.Common.Core.ChangeControl.Engine.ImportRow xmlItem)
        {
            try
            {
                XmlDocument doc = new XmlDocument {XmlResolver = null};
                doc.SecureLoadXml(xml);

                foreach (XmlNode node in doc.SelectNodes("//Config/Settings/PropertyMappings/KeywordPropertyMapping"))
                {
                    UpdatedInheritedKeywordAttribute(node, mappings);
                }

                // Only the root element is serialized, so an XML declaration or anything else
                // outside the root in the input is dropped.
                return doc.DocumentElement.OuterXml;
            }
            catch { }

            // Reached only when parsing or updating throws. The caller then gets the input string
            // unchanged, and any partial edits to the document are discarded.
            return xml;
        }
    }
}

/*
 * Handles attribute dependencies in this task's XML during import and export.
 * GetDependenciesFromXml collects the WorkView attribute IDs named in each Property's dataaddress.
 * UpdateXmlDependencies rewrites each dataaddress through the import ID mappings. Both methods
 * select Property elements anywhere in the document with //Property. They hand the dotted-string
 * parsing and rewriting to the base-class helpers GetWVAttributesFromDottedStringNotation and
 * UpdateWVAttributeDottedNotationString.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Common.Workflow;
using Meldanix.Configuration.Repository;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Workflow;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView.Enumerations;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.SetMultiplePropertyValues
{
    internal class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module) : base(module)
        {
        }

        /// <summary>
        /// Gets the dependencies from XML.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="dataSource">The data source.</param>
        /// <param name="xmlItemID"></param>
        /// <returns></returns>
        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // The set removes duplicates when several properties point to the same attribute, by
            // ItemID equality.
            var ids = new HashSet<ItemID>();

            // Blank XML yields an empty set; dataSource and xmlItemID are not used here.
            if (!string.IsNullOrWhiteSpace(xml))
            {
                var xmlDocument = new XmlDocument();
                xmlDocument.XmlResolver = null;
                xmlDocument.SecureLoadXml(xml);
                // OfType<XmlElement> passes on only element nodes from the selection.
                foreach (var propertyNode in xmlDocument.SelectNodes(@"//Property").OfType<XmlElement>())
                {
                    ids.AddRange(GetWVAttributesFromDottedStringNotation(propertyNode.Attributes["dataaddress"].InnerText));
                }
            }

            return ids;
        }

        /// <summary>
        /// Updates the XML dependencies.
        /// </summary>
        /// <param name="mappings">The mappings.</param>
        /// <param name="xml">The XML.</param>
        /// <param name="dataSource"></param>
        /// <param name="importRows"></param>
        /// <param name="xmlItem"></param>
        /// <returns></returns>
        public override string UpdateXmlDependencies(IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings, string xml, string dataSource, IEnumerable<ImportRow> importRows, ImportRow xmlItem)
        {
            // Blank XML is returned unchanged without being parsed.
            if (string.IsNullOrWhiteSpace(xml))
                return xml;

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.SecureLoadXml(xml);

            // update attributes
            foreach (XmlNode propertyNode in xmlDocument.SelectNodes(@"//Property"))
            {
                // Every Property's dataaddress is rewritten whatever its source type; importRows,
                // dataSource and xmlItem are not used here.
                var dataAddress = UpdateWVAttributeDottedNotationString(mappings, propertyNode.Attributes["dataaddress"].InnerText);
                propertyNode.Attributes["dataaddress"].InnerText = dataAddress;
            }

            // The result is the whole document, including any nodes other than the dataaddress
            // values, which stay unchanged.
            return xmlDocument.OuterXml;
        }
    }
}

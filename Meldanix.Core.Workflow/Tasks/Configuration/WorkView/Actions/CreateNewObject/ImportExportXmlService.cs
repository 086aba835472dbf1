/*
 * Handles the attribute references held in the action's XML during export and import.
 * GetDependenciesFromXml collects the WorkView attributes named by each Attribute element's dotted
 * dataaddress. UpdateXmlDependencies rewrites each of those addresses through the ID mappings
 * supplied for the import. Both walk the same //Attribute elements, so the addresses reported as
 * dependencies are the ones that get remapped.
 */
using Meldanix.Common.Core.ChangeControl.Engine;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Workflow.Tasks;
using Meldanix.Common.Core.Workflow.Tasks.Services;
using Meldanix.Localization;
using Meldanix.Workflow.Tasks;
using Meldanix.WorkView;
using System;
using System.Collections.Generic;
using System.Xml;

namespace Meldanix.Core.Workflow.Tasks.Configuration.WorkView.Actions.CreateNewObject
{
    internal class ImportExportXmlService : WVImportExportXmlServiceBase
    {
        public ImportExportXmlService(ConfigurationModule module)
            : base(module)
        { }

        public override IEnumerable<ItemID> GetDependenciesFromXml(string xml, string dataSource, long xmlItemID)
        {
            // The HashSet keeps each attribute once, even when several addresses name it. Blank
            // XML returns an empty set.
            HashSet<ItemID> dependencies = new HashSet<ItemID>();
            if (!string.IsNullOrWhiteSpace(xml))
            {
                XmlDocument document = new XmlDocument() { XmlResolver = null };
                SecureXmlDocument.SecureLoadXml(document, xml);

                foreach (XmlElement node in document.SelectNodes("//Attribute"))
                {
                    //Add the attributes referenced by the data address
                    dependencies.AddRange(GetWVAttributesFromDottedStringNotation(node.Attributes["dataaddress"].InnerText));
                }
            }
            return dependencies;
        }

        public override string UpdateXmlDependencies(
            IDictionary<Meldanix.Common.Core.Workflow.Tasks.Services.ImportId, long> mappings,               
            string xml,
            string dataSource,
            IEnumerable<ImportRow> importRows,
            ImportRow xmlItem)
        {
            // Blank XML, including null, is returned as it came in.
            if (string.IsNullOrWhiteSpace(xml))
            {
                return xml;
            }

            XmlDocument document = new XmlDocument() { XmlResolver = null };
            SecureXmlDocument.SecureLoadXml(document, xml);

            // As in GetDependenciesFromXml, each Attribute element must carry a dataaddress
            // attribute, or reading its InnerText throws.
            foreach (XmlNode node in document.SelectNodes("//Attribute"))
            {
                string newValue = UpdateWVAttributeDottedNotationString(mappings, 
                    node.Attributes["dataaddress"].InnerText);
                node.Attributes["dataaddress"].InnerText = newValue;
            }

            // The result is serialized with OuterXml, while ConfigurationService's save path uses
            // GetXmlString.
            return document.OuterXml;
        }
    }
}
